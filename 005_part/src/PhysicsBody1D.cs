/*
 * Defines a one-dimensional physics body and the components that act on it. Constant force and
 * friction add to its acceleration. Collider objects re-register with their body on every update.
 * An interpolation system copies the body's position into Position1D and can blend from the last
 * stored position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class PhysicsBody1D : AutoSystemData<PhysicsBody1D>
{
	public bool isFixed;
	public float position;
	public float drag;

	public float acceleration;
	public float velocity;

	public float collisionImpulse;

	internal float lastPosition;
	internal bool lastPositionWasSet;
	internal float collisionOffset;

	internal List<GameObject> colliderObjects = new List<GameObject>();
}

public class PhysicsBody1DDragSinFromPos : AutoSystemData<PhysicsBody1DDragSinFromPos>
{
	public float size = 1;
	public float maxDrag = 1;
}

public class PhysicsBody1DInterpolation : AutoSystemData<PhysicsBody1DInterpolation>
{
	public enum InterpolationMode
	{
		None,
		Interpolate,
	}

	public InterpolationMode mode = default;

	public class Sys : SimpleSystem<PhysicsBody1DInterpolation>
	{
		protected override void OnUpdateInstance(PhysicsBody1DInterpolation obj)
		{
			var pos = obj.GetComponent<Position1D>();
			var physicsBody = obj.GetComponent<PhysicsBody1D>();
			// Blends lastPosition toward position by PhysicsTime.interpolationLerp; e.g. 2 to 4 at
			// 0.25 gives 2.5. If lastPositionWasSet is false, or mode is None, it copies position
			// directly.
			if (obj.mode == InterpolationMode.Interpolate && physicsBody.lastPositionWasSet)
				pos.position = Mathf.Lerp(physicsBody.lastPosition, physicsBody.position, PhysicsTime.interpolationLerp);
			else
				pos.position = physicsBody.position;
		}
	}
}

public class PhysicsCollider1D : AutoSystemData<PhysicsCollider1D>
{
	public GameObject physicsBodyObject;

	public class Sys : UpdateSystem
	{
		public override void OnUpdate()
		{
			// Every body's list is cleared before any collider adds itself, so each list holds
			// only the colliders present on this update.
			ForEach((PhysicsBody1D obj) =>
			{
				obj.colliderObjects.Clear();
			});

			ForEach((PhysicsCollider1D obj) =>
			{
				obj.physicsBodyObject.GetComponent<PhysicsBody1D>().colliderObjects.Add(obj.gameObject);
			});
		}
	}
}

public class PhysicsConstantForce1D : AutoSystemData<PhysicsConstantForce1D>
{
	[FormerlySerializedAs("acceleration")]
	public float force = -9.81f;
}
public class Physics1DConstantForceSystem_FixedUpdate : SimpleSystem<PhysicsConstantForce1D>
{
	protected override void OnUpdateInstance(PhysicsConstantForce1D obj)
	{
		var physicsbody = obj.GetComponent<PhysicsBody1D>();
		// This adds rather than assigns, so several force components on one body add up.
		physicsbody.acceleration += obj.force;
	}
}

public class PhysicsFriction1D : AutoSystemData<PhysicsFriction1D>
{
	public float maxFrictionForce = 100;
	public float frictionCoefficient = 1; // Between 0-1 probably, but not enforced.
}
public class Physics1DFrictionSystem_FixedUpdate : SimpleSystem<PhysicsFriction1D>
{
	protected override void OnUpdateInstance(PhysicsFriction1D obj)
	{
		var body = obj.GetComponent<PhysicsBody1D>();

		// Friction asks for the acceleration that would cancel the velocity in one step, scaled by
		// the coefficient, with its size capped at maxFrictionForce and its sign kept; e.g.
		// velocity 2, dt 0.02 and coefficient 1 give -100, which is exactly the default cap.
		var frictionForce = -body.velocity / PhysicsTime.dt; // "Percent" of movement spent on sliding down the slope: -body.velocity;
		frictionForce *= obj.frictionCoefficient; // percent of whatever previous line was, e.g. 0-1
		// Apply a maximum
		frictionForce = Mathf.Sign(frictionForce) * Mathf.Min(Mathf.Abs(frictionForce), obj.maxFrictionForce);

		body.acceleration = body.acceleration + frictionForce;
	}
}
