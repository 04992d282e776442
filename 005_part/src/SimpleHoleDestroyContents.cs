/*
 * Marks for destruction every character in the referenced hole's list whose state has reached
 * InsideCompletely. This loop does not remove any entries from the list.
 */
using UnityEngine;

public class SimpleHoleDestroyContents : AutoSystemData<SimpleHoleDestroyContents>
{
    public GameObject holeObject;
    
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<SimpleHoleDestroyContents>(obj =>
            {
                SimpleHoleContents hole = obj.holeObject.GetComponent<SimpleHoleContents>();
                for (int i = 0; i < hole.diveCharactersInside.Count; i++)
                {
                    if (hole.diveCharactersInside[i].GetComponent<SimpleHoleObjectState>().state == SimpleHoleObjectState.State.InsideCompletely)
                        DestroyStateUtils.MarkForDestroy(hole.diveCharactersInside[i].gameObject);
                }
            });
        }
    }
}
