/*
 * Hands control to the first child of targetGroupObject. UpdateDiveCharacter keeps only that
 * character's DiveControlledCharacter enabled. The update re-checks the first child every frame,
 * and disabling the selector releases the current character.
 */
using UnityEngine;

public class DiveControlledCharacterSelector : AutoSystemData<DiveControlledCharacterSelector>
{
    public GameObject targetGroupObject;

    internal GameObject diveCharacter;
    
    public class UpdateSys : SimpleSystem<DiveControlledCharacterSelector>
    {
        protected override void OnUpdateInstance(DiveControlledCharacterSelector obj)
        {
            if (obj.targetGroupObject == null)
            {
                return;
            }
            
            // Only child 0 is considered. An empty group yields null, which releases the current
            // character.
            GameObject newDiveCharacter = obj.targetGroupObject.transform.childCount > 0 ? obj.targetGroupObject.transform.GetChild(0).gameObject : null;

            UpdateDiveCharacter(obj, newDiveCharacter);
        }
    }

    public class ReactiveSys : ReactiveDisableSystem<DiveControlledCharacterSelector>
    {
        protected override void OnDisable(DiveControlledCharacterSelector obj)
        {
            UpdateDiveCharacter(obj,null);
        }
        
    }

    private static void UpdateDiveCharacter(DiveControlledCharacterSelector obj, GameObject newDiveCharacter)
    {
        // An unchanged selection does nothing, so the enable and disable handlers fire only on
        // real changes.
        if (newDiveCharacter == obj.diveCharacter)
        {
            return;
        }

        // The old character is disabled before the new one is enabled, so at most one is
        // controlled at a time.
        if (obj.diveCharacter)
        {
            obj.diveCharacter.GetComponent<DiveControlledCharacter>().enabled = false;   
        }

        obj.diveCharacter = newDiveCharacter;
        
        if (obj.diveCharacter)
        {
            obj.diveCharacter.GetComponent<DiveControlledCharacter>().enabled = true;   
        }
    }
}
