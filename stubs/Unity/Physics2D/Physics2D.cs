// Stand-in for the Unity engine, written for this project: the 2D physics world. Simulate writes
// the positions set on bodies since the last step to their Transforms, lets the joints read the
// bodies as they stand, adds the constant forces, steps every active body,
// solves the joints, then the contacts (Physics2DContacts.cs); FrameLoop calls it once per fixed
// step. The queries are in Physics2DQueries.cs. The layer collision matrix, project settings in
// the engine, starts with every pair colliding; IgnoreLayerCollision changes it.
namespace UnityEngine
{
    public static partial class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        public static bool autoSimulation = true;
        public static bool autoSyncTransforms;
        public static bool queriesHitTriggers = true;
        internal static bool simulating;
        private static readonly int[] ignoredLayers = new int[32];

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignoredLayers[layer1] |= 1 << layer2;
            ignoredLayers[layer2] |= 1 << layer1;
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => (ignoredLayers[layer1] & (1 << layer2)) != 0;

        public static bool Simulate(float step)
        {
            Rigidbody2D.all.RemoveAll(b => b.isDestroyed);
            Joint2D.all.RemoveAll(j => j.isDestroyed);
            foreach (var body in Rigidbody2D.all) body.SyncTransform();
            simulating = true;
            foreach (var joint in Joint2D.all.ToArray())
            {
                if (joint.isActiveAndEnabled) joint.Prepare();
            }
            ConstantForce2D.ApplyAll();
            foreach (var body in Rigidbody2D.all.ToArray())
            {
                if (body.isActive) body.Integrate(step);
            }
            foreach (var joint in Joint2D.all.ToArray())
            {
                if (joint.isActiveAndEnabled) joint.Solve(step);
            }
            StepContacts();
            simulating = false;
            return true;
        }

        public static void SyncTransforms() { }

        internal static void Reset()
        {
            gravity = new Vector2(0f, -9.81f);
            autoSimulation = true;
            queriesHitTriggers = true;
            simulating = false;
            System.Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
            Rigidbody2D.all.Clear();
            Collider2D.all.Clear();
            Joint2D.all.Clear();
            touching.Clear();
            ConstantForce2D.all.Clear();
        }
    }
}
