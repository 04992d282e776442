/*
 * Silences every singer in a group once no input has arrived from inputSource for resetTime
 * seconds.
 */
using UnityEngine;
public class SingResetAfterDelay : AutoSystemData<SingResetAfterDelay>
{
    public GameObject inputSource;

    public GameObject groupObject;

    public float resetTime = 2f;

    public class Sys : SimpleSystem<SingResetAfterDelay>
    {
        protected override void OnUpdateInstance(SingResetAfterDelay obj)
        {
            var inputComp = obj.inputSource.GetComponent<LastInputTime>();
            var timeSincelastInput = Time.time - inputComp.lastInputTime;

            if (timeSincelastInput < obj.resetTime)
            {
                return;
            }

            // This keeps clearing the flags on every update while input stays idle, so a singer
            // turned on before new input arrives is switched off on the next frame. Each child of
            // the group needs a Singer.
            for (int i = 0; i < obj.groupObject.transform.childCount; i++)
            {
                var singer = obj.groupObject.transform.GetChild(i).GetComponent<Singer>();
                singer.isSinging = false;
                singer.showNote = false;
            }
        }
    }
}
