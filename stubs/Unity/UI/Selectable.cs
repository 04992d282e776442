// Stand-in for the Unity engine (UnityEngine.UI), written for this project: the base of the
// interactive UI controls. Plain data; interaction groups (CanvasGroup) are not modelled.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable
        {
            get => m_Interactable;
            set => m_Interactable = value;
        }

        public virtual bool IsInteractable() => m_Interactable;
    }
}
