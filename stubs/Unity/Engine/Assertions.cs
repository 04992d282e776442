// Stand-in for the Unity engine (UnityEngine.Assertions), written for this project. The scripts
// import the namespace but call nothing in it.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
