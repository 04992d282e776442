/*
 * Applies a force field to every body in the object's Rigidbody2DGroup. The field is computed in
 * the object's local space by a parallel job. Inside a central band of half-width holeWidth,
 * bodies are pulled toward x = 0 and pushed down at full holeForce. Outside the band, they are
 * pushed away from the center, and the downward push is scaled by height. Side forces are lerped
 * between their min-Y and max-Y values.
 */
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

public class HoleEffector2D : AutoSystemData<HoleEffector2D>
{
    [System.Serializable]
    public struct ForceSettings
    {
        public float minY;
        public float maxY;

        public float minYSideForce;
        public float maxYSideForce;

        public float minYHoleSideForce;
        public float maxYHoleSideForce;

        public float holeForce;
        public float holeWidth;
        public float holeOpenLerp;
    }

    public ForceSettings forceSettings = new ForceSettings()
    {
        minY = 0,
        maxY = 100f,
        minYSideForce = 100f,
        maxYSideForce = 0,

        holeWidth = 6f,
        minYHoleSideForce = 100f,
        maxYHoleSideForce = 0,
        holeForce = 100f,
    };
}

public class HoleEffector2DSystem : SimpleSystem<HoleEffector2D>
{
    private struct ForceJob : IJobParallelFor
    {
        public HoleEffector2D.ForceSettings forceSettings;
        public Matrix4x4 localToWorldMatrix;
        public Matrix4x4 worldToLocalMatrix;

        [ReadOnly] public NativeArray<Vector2> positions;
        [WriteOnly] public NativeArray<Vector2> forces;

        public void Execute(int index)
        {
            Vector3 localPos = worldToLocalMatrix.MultiplyPoint(positions[index]);
            // The value is 0 at minY and 1 at maxY, clamped between them. With the defaults, a
            // body at local y 50 gets 0.5.
            float yLerp = Mathf.InverseLerp(forceSettings.minY, forceSettings.maxY, localPos.y);

            float xForce = 0f;

            bool isAtHole = Mathf.Abs(localPos.x) < forceSettings.holeWidth;
            if (isAtHole)
            {
                // For example, holeWidth 6 at local x 3 and yLerp 0 gives -(3/6)*100 = -50,
                // pushing toward the center line. The force grows toward the band's edge.
                xForce = (((-localPos.x) / forceSettings.holeWidth) * Mathf.Lerp(forceSettings.minYHoleSideForce,
                    forceSettings.maxYHoleSideForce, yLerp));
            }
            else
            {
                // Outside the band, the force has full size and points away from x = 0. At local x
                // 10 and yLerp 0, it is +100.
                xForce = Mathf.Lerp(forceSettings.minYSideForce, forceSettings.maxYSideForce, yLerp) *
                         Mathf.Sign(localPos.x);
            }

            // Inside the band, the downward force is always -holeForce. Outside it ramps from 0 at
            // minY to -holeForce at maxY.
            var yForce = (isAtHole ? 1f : yLerp) * -forceSettings.holeForce;

            var force = new Vector2(xForce, yForce);

            // MultiplyVector ignores translation, so only the object's rotation and scale carry
            // the local force into world space.
            forces[index] = localToWorldMatrix.MultiplyVector(force);
        }
    }

    protected override void OnUpdateInstance(HoleEffector2D obj)
    {
        var rigidbodyGroup = obj.GetComponent<Rigidbody2DGroup>();
        int bodiesCount = rigidbodyGroup.bodies.Count;

        // Both arrays hold 1024 entries. Only the first bodiesCount entries are filled, computed
        // and read back.
        var positions = new NativeArray<Vector2>(1024, Allocator.TempJob);
        var forces = new NativeArray<Vector2>(1024, Allocator.TempJob);

        for (int i = 0; i < bodiesCount; i++)
        {
            positions[i] = rigidbodyGroup.bodies[i].transform.position;
            forces[i] = Vector2.zero;
        }

        var job = new ForceJob()
        {
            forceSettings = obj.forceSettings,
            localToWorldMatrix = obj.transform.localToWorldMatrix,
            worldToLocalMatrix = obj.transform.worldToLocalMatrix,
            forces = forces,
            positions = positions,
        };


        // The job runs in batches of 32 and is completed right away, because the forces are needed
        // on this thread below.
        var handle = job.Schedule(bodiesCount, 32);
        handle.Complete();

        for (int i = 0; i < bodiesCount; i++)
        {
            rigidbodyGroup.bodies[i].AddForce(forces[i]);
        }

        // TempJob allocations are released on the same frame, after the forces are applied.
        positions.Dispose();
        forces.Dispose();
    }
}
