// Stand-in for the Unity engine, written for this project: a constant force, which Physics2D.Simulate
// adds to its body before each step, and the point effector, plain data (it pushes nothing).
using System.Collections.Generic;

namespace UnityEngine
{
    public class ConstantForce2D : Behaviour
    {
        internal static readonly List<ConstantForce2D> all = new List<ConstantForce2D>();

        public Vector2 force;
        public float torque;

        public ConstantForce2D()
        {
            all.Add(this);
        }

        internal static void ApplyAll()
        {
            all.RemoveAll(c => c.isDestroyed);
            foreach (var constant in all)
            {
                var body = constant.GetComponent<Rigidbody2D>();
                if (!constant.isActiveAndEnabled || !body) continue;
                body.AddForce(constant.force);
                body.AddTorque(constant.torque);
            }
        }
    }

    public class PointEffector2D : Behaviour
    {
        public float forceMagnitude;
    }
}
