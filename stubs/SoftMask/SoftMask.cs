// Stand-in for the Soft Mask asset (soft-edged masks for Unity UI), written for this project: a
// UI component the scripts only switch on and off; nothing is masked.
using UnityEngine.EventSystems;

namespace SoftMasking
{
    public class SoftMask : UIBehaviour
    {
    }
}
