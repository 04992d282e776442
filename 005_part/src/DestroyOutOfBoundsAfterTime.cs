/// <summary>
/// Marks children of targetGroup for destruction once their OutOfBoundsTime exceeds time. When this
/// object has a GameSceneReference, it also saves an angle for the scene that points from the
/// child's rectangle center back toward the world origin. DestroyStateUtils supplies the marking.
/// </summary>
public class DestroyOutOfBoundsAfterTime : AutoSystemData<DestroyOutOfBoundsAfterTime>
{
    public UnityEngine.GameObject targetGroup;
    public float time = 0;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((DestroyOutOfBoundsAfterTime obj) =>
            {
                UnityEngine.Transform targetTransform = obj.targetGroup.transform;
                for (int i = 0; i < targetTransform.childCount; i++)
                {
                    var card = targetTransform.GetChild(i);
                    var outOfBoundsTime = card.GetComponent<OutOfBoundsTime>();
                    if (outOfBoundsTime && outOfBoundsTime.outOfBoundsTime > obj.time)
                    {
                        DestroyStateUtils.MarkForDestroy(card.gameObject);
                        var sceneReference = obj.GetComponent<GameSceneReference>();
                        if (sceneReference)
                        {
                            // A center of (3, 4) normalizes to (0.6, 0.8), giving a direction of
                            // (-0.6, -0.8).
                            var direction = -card.GetComponent<WorldRectangle>().rect.center.normalized;
                            SceneState_AngleUtils.SaveAngle(sceneReference.sceneObject, direction);
                        }
                    }
                }
            });
        }
    }
}

static class DestroyStateUtils
{
    /// <summary>
    /// Extension method that adds a DestroyState only if one is missing, so marking an object twice
    /// leaves one component with the flag set.
    /// </summary>
    public static void MarkForDestroy(this UnityEngine.GameObject targetObject)
    {
        var destroyState = targetObject.GetComponent<DestroyState>();
        if (!destroyState)
        {
            destroyState = targetObject.AddComponent<DestroyState>();
        }

        destroyState.willBeDestroyed = true;
    }
}
