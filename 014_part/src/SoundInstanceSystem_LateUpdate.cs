/// <summary>
/// Retires each enabled instance that stopped playing without keepAliveWhenPaused, or whose owner
/// is gone or inactive when that applies. Otherwise it repositions the instance and increments its
/// player's currentPlayCount.
/// </summary>
public class SoundInstanceSystem_LateUpdate : SimpleSystem<SoundInstance>
{
	protected override void OnUpdateInstance(SoundInstance obj)
	{
		if (!obj.isActiveAndEnabled)
			return;
		bool pausedState = !obj.audioSource.isPlaying && !obj.keepAliveWhenPaused;
		bool ownerState = obj.destroyWhenOwnerInactiveOrDestroyed && (!obj.owner || !obj.owner.gameObject.activeInHierarchy);
		if ((pausedState || ownerState) && !obj.isDestroying)
		{
			SoundInstanceUtils.StopAndDestroy(obj);
			return;
		}
		SoundInstanceUtils.UpdateTransform(obj);
		obj.definition.playerInstance.currentPlayCount++;
	}

}
