/// <summary>
/// Marks each out-of-bounds target for destruction every update; for a CharacterRepresentation, the
/// wrapper's object is marked instead. The callback returns true, so every marked object is
/// recorded in BoundsActionResults when that component is present.
/// </summary>
public class DestroyAtExternalBounds : AutoSystemData<DestroyAtExternalBounds>
{
    public class Sys : SimpleSystem<DestroyAtExternalBounds>
    {
        protected override void OnUpdateInstance(DestroyAtExternalBounds obj)
        {
            BoundsActionTargetUtils.DoBoundsAction(obj, (obj2, o) =>
            {
                var characterRepresentation = o.GetComponent<CharacterRepresentation>();
                var objectToBeDestroyed = o.gameObject;
                
                if (characterRepresentation)
                {
                    objectToBeDestroyed = characterRepresentation.wrapper.gameObject;
                }
                
                DestroyStateUtils.MarkForDestroy(objectToBeDestroyed);

                return true;
            });
        }
    }
}
