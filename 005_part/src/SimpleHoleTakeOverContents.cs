/*
 * Moves the characters a hole lists as inside it under a separate group transform. Each one is
 * reparented to holeCharactersGroup only when its SimpleHoleObjectState reports Inside or
 * InsideCompletely.
 */
using UnityEngine;
public class SimpleHoleTakeOverContents : AutoSystemData<SimpleHoleTakeOverContents>
{
    public GameObject holeObject;
    public GameObject holeCharactersGroup;
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach<SimpleHoleTakeOverContents>(obj =>
            {
                var holeComp = obj.holeObject.GetComponent<SimpleHoleContents>();

                // Walks the list kept by the hole component. Only the parents of the characters
                // change here; the list itself is left as it is.
                for (int i = 0; i < holeComp.diveCharactersInside.Count; i++)
                {
                    var objectState = holeComp.diveCharactersInside[i].GetComponent<SimpleHoleObjectState>();
                    var canMoveOut = objectState.state == SimpleHoleObjectState.State.Inside //so that they don't continue to move across boundaries
                        || objectState.state == SimpleHoleObjectState.State.InsideCompletely;
                    if (canMoveOut)
                    {
                        holeComp.diveCharactersInside[i].gameObject.transform.SetParent(obj.holeCharactersGroup.transform);
                    }
                }
            });
        }
    }
}
