/// <summary>
/// Wraps out-of-bounds targets to the opposite side of their container, optionally randomizing the
/// other coordinate, and records each wrapped object in BoundsActionResults.
/// </summary>
public class WrapAtExternalBounds : AutoSystemData<WrapAtExternalBounds>
{
    public bool randomizeX;
    public bool randomizeY;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((WrapAtExternalBounds obj) =>
            {
                BoundsActionTargetUtils.DoBoundsAction(obj, (obj2, state) =>
                {
                    var t = state.transform;
                    var hostArea = state.containerBounds.rect;
                    var actionArea = state.cachedWorldBounds.rect;

                    // The travel distance per axis is the container size plus the object size. The
                    // rounding below therefore reaches ±1 just as the object fully leaves a side,
                    // and the object moves to the matching spot on the other side.
                    var totalSize = hostArea.size + actionArea.size;

                    var position = t.position;
                    var normalizedVector = ((UnityEngine.Vector2)position - hostArea.center) / totalSize;
                    // With the host centered at 0, a host width of 10 and an object width of 2,
                    // the total is 12. At x = 7 the ratio is 0.58, which rounds to 1, so x moves
                    // to -5; at x = 5 the ratio is 0.42 and the object stays.
                    var vectorInt = new UnityEngine.Vector2Int(UnityEngine.Mathf.RoundToInt(normalizedVector.x), UnityEngine.Mathf.RoundToInt(normalizedVector.y));

                    bool isWrapped = false;
                    
                    // Wrapping across x can randomize y within the host, and wrapping across y can
                    // randomize x.
                    if (vectorInt.x != 0)
                    {
                        position.x -= vectorInt.x * totalSize.x;
                        if (obj2.randomizeY)
                        {
                            position.y = UnityEngine.Random.Range(hostArea.yMin, hostArea.yMax);
                        }

                        isWrapped = true;
                    }
                    
                    if (vectorInt.y != 0)
                    {
                        position.y -= vectorInt.y * totalSize.y;
                        if (obj2.randomizeX)
                        {
                            position.x = UnityEngine.Random.Range(hostArea.xMin, hostArea.xMax);
                        }
                        
                        isWrapped = true;
                    }
                    
                    if (isWrapped)
                    {
                        t.position = position;
                    }

                    return isWrapped;
                });
            });
        }
    }
}
