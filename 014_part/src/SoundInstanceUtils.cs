/*
 * Plays, positions, fades and retires pooled sound instances. Every Play overload ends in the
 * manager-taking Play, which throttles, picks a clip, takes a pooled object, configures its
 * AudioSource, positions it and starts it. UpdateTransform re-expresses a sound's position
 * relative to its virtual listener in the real listener's space. StopAndDestroy can fade out
 * through LeanTween before Destroy returns the object to the pool.
 */
using System;
using Playables;
using UnityEngine;

public static class SoundInstanceUtils
{
	/// <summary>
	/// Passing the owner's own position stores a zero owner-relative offset, so the sound tracks
	/// the owner's pivot.
	/// </summary>
	public static SoundInstance PlayFollowing(SoundDefinition def, GameObject owner, float volume = 1, float pitch = 1)
	{
		return Play(def, owner, owner.transform.position,
			volume, pitch, 
			0, 
			true, 
			null);
	}

	public static SoundInstance Play(SoundDefinition def, GameObject owner, float volume = 1, float pitch = 1)
	{
		return Play(def, owner, owner.transform.position,
			volume, pitch, 
			0, 
			false, 
			null);
	}

	/// <summary>
	/// Like the other short overloads, it passes a delay of 0, so Play may compute a delay when
	/// throttled.
	/// </summary>
	public static SoundInstance Play(this SoundDefinition def, GameObject owner, Vector3 position, float volume = 1, float pitch = 1)
	{
		return Play(def, owner, position,
			volume, pitch, 
			0, 
			false, 
			null);
	}

	public static SoundInstance PlayWithOverrideClip(SoundDefinition def, GameObject owner, AudioClip clip, float volume = 1, float pitch = 1)
	{
		return Play(def, owner, owner.transform.position,
			volume, pitch, 
			0, 
			false, 
			clip);
	}

	public static SoundInstance Play(SoundDefinition def, GameObject owner, Vector3 position, 
		float normalizedVolume, float normalizedPitch, float delay, bool followOwner = false, AudioClip overrideClip = null)
	{
		return Play(FirstInstance<AudioSystemManager>.Object, def, owner, position, 
			normalizedVolume, normalizedPitch, delay, followOwner, overrideClip);
	}

	/// <summary>
	/// Returns null when there is no manager, audio is disabled, or the play is throttled away.
	/// </summary>
	public static SoundInstance Play(AudioSystemManager manager, SoundDefinition def, GameObject owner, Vector3 position, 
		float normalizedVolume, float normalizedPitch, float delay, bool followOwner, AudioClip overrideClip)
	{
		if (!manager)
			return null;
		if (!manager.isAudioEnabled)
			return null;
		if (!def.playerInstance)
			def.playerInstance = CreatePlayerInstance(manager, def);

		SoundDefinitionPlayer player = def.playerInstance;

		// The initial lastPlayTime of -999 keeps the first play outside the window. Within
		// minTimeDelay of the last unthrottled play, only the allowed number of extra plays
		// passes. A play outside the window resets the count.
		bool timeDeltaNotFulfilled = Time.time - player.lastPlayTime < player.definition.minTimeDelay;
		if (timeDeltaNotFulfilled)
		{
			if (player.playCountBetweenMinTimeDelaySteps >= player.definition.playCountBetweenMinTimeDelaySteps)
				return null;
			player.playCountBetweenMinTimeDelaySteps++;
		}
		else
		{
			player.playCountBetweenMinTimeDelaySteps = 0;
		}

		AudioClip clipToUse = null;
		if (overrideClip)
		{
			clipToUse = overrideClip;
		}
		else if (player.definition.selectMode == SoundDefinition.SelectMode.Random)
		{
			// Works as a shuffle bag: the pool refills only when empty and each pick is removed,
			// so every clip plays once before any repeats.
			if (player.clipPool.Count == 0)
				player.clipPool.AddRangeNonAlloc(player.definition.clips);
			int index = UnityEngine.Random.Range(0, player.clipPool.Count);
			clipToUse = player.clipPool[index];
			player.clipPool.RemoveAt(index);
			player.lastPlayedClip = clipToUse;
		}
		else if (player.definition.selectMode == SoundDefinition.SelectMode.InOrder)
		{
			// IndexOf gives -1 for a null or unlisted last clip, so this starts at the first clip;
			// the last index wraps to 0.
			int newIndex = player.definition.clips.IndexOf(player.lastPlayedClip) + 1;
			if (newIndex >= player.definition.clips.Count)
				newIndex = 0;
			clipToUse = player.definition.clips[newIndex];
			player.lastPlayedClip = clipToUse;
		}
		// Spreads throttled plays over the window. With 4 steps and minTimeDelay 0.2, successive
		// throttled plays get 0.05, 0.1, 0.15 and 0.2, and a fifth returns null above. A zero step
		// count never reaches the division.
		if (timeDeltaNotFulfilled && delay == 0)
		{
			if (player.definition.randomizeDelay)
				delay = timeDeltaNotFulfilled ? (UnityEngine.Random.value) * player.definition.minTimeDelay : 0;
			else
				delay = (player.playCountBetweenMinTimeDelaySteps / (float)player.definition.playCountBetweenMinTimeDelaySteps) * player.definition.minTimeDelay;
		}
		
		SoundInstance result = manager.instantiator.Create(manager.container.transform, Vector3.zero, Quaternion.identity).GetComponent<SoundInstance>();
		result.manager = manager;
		result.owner = owner.transform;

		result.definition = player.definition;
		result.followOwner = followOwner;
		// Relative to the owner when following it; otherwise relative to the pool container, which
		// stays at the origin, so it is a world position.
		result.localPosition = (followOwner ? result.owner : result.transform.parent).InverseTransformPoint(position);
		// A random volume ignores both the requested volume and the fade-in.
		if (player.definition.randomVolume)
			result.normalizedVolume = UnityEngine.Random.Range(0.0f, 1.0f);
		else if (player.definition.fadeInTime > 0)
		{
			result.normalizedVolume = 0;
			FadeToNormalized(result, normalizedVolume, player.definition.fadeInTime);
		}
		else
			result.normalizedVolume = normalizedVolume;
		if (player.definition.randomPitch)
			result.normalizedPitch = UnityEngine.Random.Range(0.0f, 1.0f);
		else
			result.normalizedPitch = normalizedPitch;
		result.audioSource.playOnAwake = false;
		result.audioSource.clip = clipToUse;
		result.audioSource.spread = 0;
		result.audioSource.dopplerLevel = 0;
		result.audioSource.spatialBlend = player.definition.spatialBlend;
		result.audioSource.loop = player.definition.loop;
		result.audioSource.rolloffMode = AudioRolloffMode.Linear;
		result.audioSource.minDistance = result.manager.minDistance;
		result.audioSource.maxDistance = result.manager.maxDistance;
		result.audioSource.outputAudioMixerGroup = player.definition.mixerGroup;
		result.audioSource.priority = player.definition.priority;
		IAudioSourceSettings audioSourceSettings = result.GetComponent<IAudioSourceSettings>();
		result.listenerId = audioSourceSettings != null ? audioSourceSettings.listenerId : player.definition.listenerId;

		UpdateTransform(result);

		if (delay > Mathf.Epsilon)
			result.audioSource.PlayDelayed(delay);
		else
			result.audioSource.Play();

		result.isAlive = true;

		// Throttled plays leave lastPlayTime alone, so repeated throttled plays cannot extend the
		// window.
		if (!timeDeltaNotFulfilled)
			player.lastPlayTime = Time.time;

		return result;
	}

	static SoundDefinitionPlayer CreatePlayerInstance(AudioSystemManager manager, SoundDefinition def)
	{
		GameObject soundDefinitionPlayerObject = new GameObject("Sound: " + def.name);
		soundDefinitionPlayerObject.transform.parent = manager.transform;
		SoundDefinitionPlayer result = soundDefinitionPlayerObject.AddComponent<SoundDefinitionPlayer>();
		result.definition = def;
		return result;
	}

	public static void UpdateTransform(SoundInstance instance)
	{
		if (!instance.owner)
			return;
		Vector3 position;
		if (instance.followOwner)
			position = instance.owner.TransformPoint(instance.localPosition);
		else
			position = instance.localPosition;
		Transform listenerTransform = GetListenerTransform(instance.manager, instance.listenerId);
		// An id outside the list or a null slot throws.
		if (listenerTransform == null)
			throw new UnityException("No listener found with id " + instance.listenerId);
		// Keeps the offset from the real listener equal to the offset from the virtual one. With
		// the virtual listener at (10,0,0), the sound at (12,0,0) and an unrotated real listener
		// at the origin, the instance goes to (2,0,0).
		instance.transform.position = instance.manager.realListener.transform.TransformPoint(listenerTransform.InverseTransformPoint(position));
	}

	/// <summary>
	/// A negative fadeOutTime uses the definition's value, and zero destroys at once. Calls do
	/// nothing while fading out or after death.
	/// </summary>
	public static void StopAndDestroy(SoundInstance instance, float fadeOutTime = -1)
	{
		if (instance.isDestroying || !instance.isAlive)
			return;
		if (fadeOutTime < 0)
			fadeOutTime = instance.definition.fadeOutTime;
		if (fadeOutTime > 0)
		{
			FadeToNormalized(instance, 0, fadeOutTime).setOnComplete(i => Destroy((SoundInstance)i)).setOnCompleteParam(instance);
			// This is set only after the tween exists, because FadeToNormalized returns null once
			// isDestroying is true.
			instance.isDestroying = true;
			return;
		}
		Destroy(instance);
	}

	/// <summary>
	/// Clears onDestroyed so a reused pooled object won't fire the old callback. The cleared
	/// isAlive tells SoundSource the sound ended.
	/// </summary>
	public static void Destroy(SoundInstance instance)
	{
		if (instance.onDestroyed != null)
			instance.onDestroyed();
		instance.onDestroyed = null;
		instance.isAlive = false;
		instance.manager.instantiator.Destroy(instance.gameObject);
	}

	/// <summary>
	/// Returns null when fading out, or when time is not positive, in which case the volume is
	/// applied at once. Otherwise it cancels the object's tweens so a new fade replaces a running
	/// one.
	/// </summary>
	public static LTDescr FadeToNormalized(SoundInstance instance, float targetNormalizedVolume, float time = 0.5f)
	{
		if (instance.isDestroying)
			return null;
		if (time <= 0)
		{
			instance.normalizedVolume = targetNormalizedVolume;
			return null;
		}
		LeanTween.cancel(instance.gameObject);
		return LeanTween
			.value(instance.gameObject, instance.normalizedVolume, targetNormalizedVolume, time)
			.setOnUpdate
			(
				delegate (float value)
				{
					instance.normalizedVolume = value;
				}
			)
			.setEase (LeanTweenType.easeInOutCubic)
			.setUseEstimatedTime (true);
	}

	/// <summary>
	/// Pooled objects keep state from their previous sound, so this resets per-use flags and
	/// rewinds; Play sets the rest.
	/// </summary>
	public static void InitFromPoolBeforeEnable(SoundInstance soundInstance)
	{
		soundInstance.keepAliveWhenPaused = false;
		soundInstance.destroyWhenOwnerInactiveOrDestroyed = true;
		soundInstance.isDestroying = false;
		soundInstance.audioSource.time = 0;
	}

	public static Transform GetListenerTransform(AudioSystemManager audioSystemManager, int id)
	{
		if (id < 0 || id > audioSystemManager.listenerTransforms.Count - 1)
			return null;
		return audioSystemManager.listenerTransforms[id];
	}

	/// <summary>
	/// Pads with nulls: setting id 2 on an empty list gives [null, null, transform].
	/// </summary>
	public static void SetListenerTransform(AudioSystemManager audioSystemManager, int cameraId, Transform audioListenerTransform)
	{
		while (audioSystemManager.listenerTransforms.Count < cameraId + 1)
		{
			audioSystemManager.listenerTransforms.Add(null);
		}
		audioSystemManager.listenerTransforms[cameraId] = audioListenerTransform;
	}
}
