/// <summary>
/// Moves each out-of-bounds target to a random point in the rectangle, offset by this object's
/// position. Characters are moved through CharacterPhysicsRigidbodyStateUtils, other objects
/// through their transform. Every moved object is recorded in BoundsActionResults.
/// </summary>
public class ResetToPositionAtBoundsSystem : SimpleSystem<ResetToPositionAtBounds>
{
    private static System.Collections.Generic.List<UnityEngine.GameObject> objects = new System.Collections.Generic.List<UnityEngine.GameObject>();
    internal static System.Collections.Generic.List<BoundsState> actionObjects = new System.Collections.Generic.List<BoundsState>();
        
    protected override void OnUpdateInstance(ResetToPositionAtBounds obj)
    {
        BoundsActionTargetUtils.GetTargets(obj, objects);
        BoundsActionTargetUtils.GetActionObjects(obj, objects, actionObjects);

        var results = obj.GetComponent<BoundsActionResults>();
        
        for (int i = 0; i < actionObjects.Count; i++)
        {
            var actionObject = actionObjects[i];
            
            // An object at (10, 0), a rectangle spanning x -1..1 and y -2..2, and a random pair of
            // (0.5, 0.5) give the point (10, 0). A target at (15, 3, 2) then gets the offset (-5,
            // -3, -2), so a plain transform ends at z 0.
            var proposedOffset = (UnityEngine.Vector3)((UnityEngine.Vector2)obj.transform.position
                                  + UnityEngine.Rect.NormalizedToPoint(obj.rectangle, new UnityEngine.Vector2(UnityEngine.Random.value, UnityEngine.Random.value)))
                                  - actionObject.transform.position;

            var character = actionObject.GetComponent<Character>();
            if (character)
            {
                // Characters receive only the 2D part of the offset.
                CharacterPhysicsRigidbodyStateUtils.MoveByOffset(character.physicsRigidbodyState, character.outOfScreen, character.inputObjectState, (UnityEngine.Vector2)proposedOffset);
            }
            else
            {
                actionObject.transform.position += proposedOffset;
            }

            if (results)
            {
                results.results.Add(actionObject.gameObject);
            }
        }
    }
}
