/*
 * Keeps a hole's list of dive characters, which SimpleHoleSelector adds to and removes from. Each
 * update it derives isAnyCharacterInsideOrUnder from those characters' SimpleHoleObjectState.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimpleHoleContents : AutoSystemData<SimpleHoleContents>
{
    internal bool isAnyCharacterInsideOrUnder;
    internal List<GameObject> diveCharactersInside = new List<GameObject>();

    public class Sys : SimpleSystem<SimpleHoleContents>
    {
        protected override void OnUpdateInstance(SimpleHoleContents obj)
        {
            SimpleHoleContents holeContents = obj.GetComponent<SimpleHoleContents>();
            // The loop walks backwards so that RemoveAt does not shift entries not yet visited,
            // and the Unity null test also catches destroyed objects.
            for (int i = holeContents.diveCharactersInside.Count - 1; i >= 0; i--)
            {
                if (holeContents.diveCharactersInside[i] == null)
                {
                    holeContents.diveCharactersInside.RemoveAt(i);
                }
            }

            // True only if some listed character is Inside or InsideCompletely, and an empty list
            // gives false.
            holeContents.isAnyCharacterInsideOrUnder = holeContents.diveCharactersInside.Any(state =>
            {
                var objState = state.GetComponent<SimpleHoleObjectState>();
                return objState.state == SimpleHoleObjectState.State.Inside ||
                       objState.state == SimpleHoleObjectState.State.InsideCompletely;
            });
        }
    }
}
