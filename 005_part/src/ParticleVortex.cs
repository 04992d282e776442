/*
 * Pushes particles around a vertical axis. Each update the vortex gathers its own particle system
 * and those on objects listed in ParticleSystemTarget. It reads their particles, adds swirl,
 * downward and inward forces computed in the vortex's local space, and writes the particles back.
 * Each force blends from its start value to its end value as a particle's local height rises from
 * startPos to endPos.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class ParticleVortex : AutoSystemData<ParticleVortex>
{
	public float startDownForce = 1;
	public float endDownForce = 10;

	public float startTangentForce = 10;
	public float endTangentForce = 30;

	public float startCenterForce = 10;
	public float endCenterForce = 50;

	public float startPos = 30;
	public float endPos = 45;

	public float lerp = 1;
}


public class ParticleVortexForceSystem : SimpleSystem<ParticleVortex>
{
	List<ParticleSystem> tempParticleSystems = new List<ParticleSystem>();
	/// <summary>
	/// The shared buffer holds 2048 particles, so at most that many are read from each system per
	/// update.
	/// </summary>
	ParticleSystem.Particle[] particles = new ParticleSystem.Particle[0x800];

	protected override void OnUpdateInstance(ParticleVortex obj)
	{
		tempParticleSystems.Clear();

		var ps = obj.GetComponent<ParticleSystem>();
		if (ps)
			tempParticleSystems.Add(ps);

		var other = obj.GetComponent<ParticleSystemTarget>();
		if (other)
		{
			for (var i = 0;i < other.targetParticleSystems.Count;i++)
			{
				var theps = other.targetParticleSystems[i].GetComponent<ParticleSystem>();
				if (theps)
					tempParticleSystems.Add(theps);
			}
		}

		// Clamping writes back to the component, keeping lerp in 0..1 as an overall strength
		// scale.
		obj.lerp = Mathf.Clamp01(obj.lerp);

		for (int k = 0; k < tempParticleSystems.Count; k++)
		{
			var temp = tempParticleSystems[k];
			var count = temp.GetParticles(particles);

			for (int i = 0; i < count; i++)
			{
				var particle = particles[i];
				Vector3 localParticlePos = obj.transform.InverseTransformPoint(particle.position);
				// Crossing the horizontal offset with up gives a horizontal tangent whose length
				// grows with distance from the axis.
				var tangent = Vector3.Cross(new Vector3(localParticlePos.x, 0, localParticlePos.z), Vector3.up);

				// InverseLerp clamps, so start forces apply below startPos and end forces above
				// endPos; e.g. at height 37.5 ly is 0.5 and the down force is 5.5.
				var ly = Mathf.InverseLerp(obj.startPos, obj.endPos, localParticlePos.y);
				var tangentForce = tangent * Mathf.Lerp(obj.startTangentForce, obj.endTangentForce, ly);
				var gravityForce = -Vector3.up * Mathf.Lerp(obj.startDownForce, obj.endDownForce, ly);
				var centripForce = -new Vector3(localParticlePos.x, 0, localParticlePos.z)
					* Mathf.Lerp(obj.startCenterForce, obj.endCenterForce, ly);

				var vortexForces = tangentForce + gravityForce + centripForce;
				// Converts from the vortex's local space through the vortex's transform
				// before adding to the velocity.
				vortexForces = obj.transform.TransformVector(vortexForces);

				// Scaled by deltaTime, so the forces act as accelerations.
				particle.velocity += vortexForces * obj.lerp * Time.deltaTime;

				particles[i] = particle;
			}

			temp.SetParticles(particles, count);
		}
	}
}
