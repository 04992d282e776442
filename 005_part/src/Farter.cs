/*
 * Spawns an effect instance at the object when requested, replacing any existing one, and keeps it
 * following the object. It destroys the instance once its particles stop emitting and its sound
 * has no instance; disabling the object also destroys it.
 */
using Playables.Actions;
using UnityEngine;

public class Farter : AutoSystemData<Farter>
{
	public bool       requested;
	public GameObject instance;

	public class UpdateSys : SimpleSystem<Farter>
	{
		protected override void OnUpdateInstance(Farter obj)
		{
			if (obj.requested)
			{
				if (obj.instance)
				{
					// A new request restarts the effect instead of stacking a second one.
					InstantiatorUtils.Destroy(obj.instance);
				}
				obj.instance = InstantiatorUtils.Create(FirstInstance<CharacterManager>.Object.fartInstantiator, FirstInstance<CharacterManager>.Object.fartInstantiator.transform, obj.transform.position);
				obj.requested = false;
			}
			if (obj.instance)
			{
				obj.instance.transform.position = obj.transform.position;
				var particleSystem = obj.instance.GetComponentInChildren<ParticleSystem>();
				if (!particleSystem.isEmitting && obj.instance.GetComponent<SoundSource>().instance == null)
				{
					InstantiatorUtils.Destroy(obj.instance);
					obj.instance = null;
				}
			}
		}
	}

	public class ReactiveSys : ReactiveDisableSystem<Farter>
	{
		protected override void OnDisable(Farter obj)
		{
			if (obj.instance)
			{
				InstantiatorUtils.Destroy(obj.instance);
				obj.instance = null;
			}
		}
	}
}
