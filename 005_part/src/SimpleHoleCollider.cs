/*
 * Turns each collider on or off from its hole's isAnyCharacterInsideOrUnder. ActiveIfInside
 * follows that flag and ActiveIfEmpty inverts it.
 */
using UnityEngine;

public class SimpleHoleCollider : AutoSystemData<SimpleHoleCollider>
{
    public enum Mode
    {
        ActiveIfInside,
        ActiveIfEmpty,
    }

    public GameObject hole;
    public Mode mode = Mode.ActiveIfInside;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((SimpleHoleCollider holeCollider, Collider2D collider)  =>
            {
                // hole must reference an object that has SimpleHoleContents.
                SimpleHoleContents contents = holeCollider.hole.GetComponent<SimpleHoleContents>();
                var active = holeCollider.mode == Mode.ActiveIfInside
                    ? contents.isAnyCharacterInsideOrUnder
                    : !contents.isAnyCharacterInsideOrUnder;
                collider.enabled = active;
            });
        }
    }
}
