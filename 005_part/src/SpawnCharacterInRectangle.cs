/*
 * Each update, spawns SpawnCount characters at random points inside a rectangle, then sets the
 * count to 0 so they are only spawned once. The rectangle comes from a referenced object's
 * WorldRectangle, or from the object's own.
 */
using Unity.Collections;
using UnityEngine;

public class SpawnCharacterInRectangle : AutoSystemData<SpawnCharacterInRectangle>
{
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach<SpawnCharacterInRectangle, SpawnCount>((obj, spawnCount) =>
            {
                // spawn character in right place
                Rect rect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
                RectangleReference rectangleReference = obj.GetComponent<RectangleReference>();
                WorldRectangle worldRect = (rectangleReference ? rectangleReference.rectangleObject : obj.gameObject).GetComponent<WorldRectangle>();
                if (worldRect)
                {
                    rect = worldRect.rect;
                }

                // create list of positions
                NativeList<Vector2> positions = new NativeList<Vector2>(Allocator.Temp);
                for (int i = 0; i < spawnCount.count; i++)
                {
                    Vector2 normalizedPos = new Vector2(Random.value, Random.value);
                    // Each point is spread evenly over the rect: a rect at (0, 0) of size 10 by 4
                    // with normalized (0.5, 0.25) gives (5, 1).
                    Vector2 position = Rect.NormalizedToPoint(rect, normalizedPos);
                    positions.Add(position);
                }
                spawnCount.count = 0;

                // init position required spawn mode
                CharacterSpawnUtils.Spawn(obj.gameObject, positions);
                positions.Dispose();
            });
        }
    }
}
