/*
 * Component on each pooled sound object. It holds one playing sound's AudioSource, definition,
 * owner, position and lifecycle flags. Volume and pitch are exposed as 0–1 values mapped through
 * the definition's ranges. Pool init, stop and fade calls forward to SoundInstanceUtils. Play
 * fills these fields, and the late-update system reads them to position or retire the instance.
 */
using System;
using Playables;
using UnityEngine;

public class SoundInstance : AutoSystemData<SoundInstance>, IPoolInitHandler
{
	public AudioSource audioSource;
	public bool keepAliveWhenPaused;
	public bool destroyWhenOwnerInactiveOrDestroyed = true;
	public SoundDefinition definition;
	public Transform owner;
	public bool followOwner;
	public Vector3 localPosition;
	public Action onDestroyed;
	internal int listenerId;

	internal bool isDestroying;

	bool _isAlive;
	public bool isAlive { get { return _isAlive; } internal set { _isAlive = value; } }


	/// <summary>
	/// Maps 0–1 onto minPitch..maxPitch. With 0.9 and 1.1, a value of 0.5 gives pitch 1.0. A value
	/// of 2 gives 1.1 when clamped, but 1.3 unclamped.
	/// </summary>
	public float normalizedPitch
	{
		get
		{
			if (definition.clampPitch)
				return Mathf.InverseLerp(definition.minPitch, definition.maxPitch, audioSource.pitch);
			return MathUtils.InverseLerpUnclamped(definition.minPitch, definition.maxPitch, audioSource.pitch);
		}
		set
		{
			audioSource.pitch = definition.clampPitch ? 
				Mathf.Lerp(definition.minPitch, definition.maxPitch, value) : 
				Mathf.LerpUnclamped(definition.minPitch, definition.maxPitch, value);
		}
	}

	public float normalizedVolume
	{
		get
		{
			if(definition.clampVolume)
				return Mathf.InverseLerp(definition.minVolume, definition.maxVolume, audioSource.volume);
			return MathUtils.InverseLerpUnclamped(definition.minVolume, definition.maxVolume, audioSource.volume);
		}
		set
		{
			audioSource.volume = definition.clampVolume ? 
				Mathf.Lerp(definition.minVolume, definition.maxVolume, value) : 
				Mathf.LerpUnclamped(definition.minVolume, definition.maxVolume, value);
		}
	}

	/// <summary>
	/// Treats localPosition as owner-relative in both directions, whatever followOwner holds.
	/// </summary>
	public Vector3 position
	{
		get { return owner.TransformPoint(localPosition); }
		set { localPosition = owner.InverseTransformPoint(value); }
	}

	public void InitFromPoolBeforeEnable()
	{
		SoundInstanceUtils.InitFromPoolBeforeEnable(this);
	}

	public void StopAndDestroy()
	{
		SoundInstanceUtils.StopAndDestroy(this);
	}

	public void FadeToNormalized(float targetVol, float time)
	{
		SoundInstanceUtils.FadeToNormalized(this, targetVol, time);
	}

	public AudioSystemManager manager;
}
