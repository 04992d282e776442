/*
 * Keeps this definition playing on the object. LateUpdate starts a following instance whenever
 * none is live and applies any MixerOverride. OnDisable stops it.
 */
using Playables;
using UnityEngine;

public class SoundSource : MonoBehaviour
{
	public SoundDefinition soundDefinition;
	public float startVolume = 1;
	public float startPitch = 1;

	SoundInstance _instance;

	public SoundInstance instance { get { return _instance; } private set { _instance = value; } }

	void LateUpdate () 
	{
		if (!instance)
		{
			instance = SoundInstanceUtils.PlayFollowing(soundDefinition, gameObject, startVolume, startPitch);
			if(instance)
			{
				MixerOverride mixerOverride = GetComponent<MixerOverride>();
				if(mixerOverride)
					instance.audioSource.outputAudioMixerGroup= mixerOverride.mixerGroup;
			}
		}
		// Dropping an ended instance lets the next LateUpdate start a new one.
		if (instance && !instance.isAlive)
			instance = null;
	}

	void OnDisable () 
	{
		if (instance)
		{
			instance.StopAndDestroy();
			instance = null;
		}
	}
}
