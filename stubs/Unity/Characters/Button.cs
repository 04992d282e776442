// Stand-in for the Unity engine (UnityEngine.UI), written for this project: a button, plain data.
namespace UnityEngine.UI
{
    public class Button : Selectable
    {
    }
}
