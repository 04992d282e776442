/*
 * Each update, any group member whose out-of-screen state reports it as out is removed from its
 * group and its game object is marked for destruction.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class CharacterGroupDestroy : AutoSystemData<CharacterGroupDestroy>
{
    public class Sys : SimpleSystem<CharacterGroupDestroy> 
    {
        protected override void OnUpdateInstance(CharacterGroupDestroy obj)
        {
            // Expects a CharacterGroup on the same object as this component.
            CharacterGroup group = obj.GetComponent<CharacterGroup>();
        
            for (int i = 0; i < group.groupObjects.Count; i++)
            {
                Character ch = group.groupObjects[i];
                if (ch.outOfScreen.state.isOut)
                {
                    if (ch.group)
                    {
                        // Removing first clears the character's parent and group reference before
                        // it is queued for destruction.
                        CharacterGroupUtils.Remove(ch.group, ch);
                    }
                    DestroyStateUtils.MarkForDestroy(ch.gameObject);
                }
            }
        }
    
    }
}
