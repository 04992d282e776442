/*
 * Copies each particle system's live particles, up to the 2048 slots of the buffer, into
 * ParticleSystemState, and later writes that buffer and count back. Anything that runs between the
 * read and the write can edit the particles in place. ParticleSystemTarget holds a list of other
 * objects with particle systems.
 */
using UnityEngine;

public class ParticleSystemReadStateSystem : SimpleSystem<ParticleSystemState>
{
	protected override void OnUpdateInstance(ParticleSystemState obj)
	{
		var ps = obj.GetComponent<ParticleSystem>();
		obj.count = ps.GetParticles(obj.particles);
	}
}

public class ParticleSystemState : AutoSystemData<ParticleSystemState>
{
	internal int count;
	internal ParticleSystem.Particle[] particles = new ParticleSystem.Particle[0x800];
}

public class ParticleSystemWriteStateSystem : SimpleSystem<ParticleSystemState>
{
	protected override void OnUpdateInstance(ParticleSystemState obj)
	{
		var ps = obj.GetComponent<ParticleSystem>();
		ps.SetParticles(obj.particles, obj.count);
	}
}

public class ParticleSystemTarget : AutoSystemData<ParticleSystemTarget>
{
	public System.Collections.Generic.List<GameObject> targetParticleSystems;
}
