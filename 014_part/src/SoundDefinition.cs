/*
 * Asset describing how a sound plays: the volume and pitch ranges that normalized values map into,
 * the clip list and how clips are picked, throttling, looping, spatial and mixer settings, fades
 * and the listener id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class SoundDefinition : ScriptableObject
{
	public float maxVolume = 1.0f;
	public bool clampVolume = true;
	public float minVolume = 0.0f;
	public bool randomVolume = false;
	public float minPitch = 1.0f;
	public float maxPitch = 1.0f;
	public bool clampPitch = true;
	public bool randomPitch = false;
	public List<AudioClip> clips;
	public float minTimeDelay = 0;
	/// <summary>
	/// Extra plays allowed inside one minTimeDelay window; with 0, every play inside the window is
	/// dropped.
	/// </summary>
	public int playCountBetweenMinTimeDelaySteps = 0;
	public bool randomizeDelay = false;
	public bool loop = false;
	public SelectMode selectMode;
	public float spatialBlend = 1.0f;
	public int priority = 128;
	public AudioMixerGroup mixerGroup;
	public float fadeInTime;
	public float fadeOutTime;
	public int listenerId;

	public enum SelectMode
	{
		Random,
		InOrder
	}

	SoundDefinitionPlayer _playerInstance;
	public SoundDefinitionPlayer playerInstance { get { return _playerInstance;} set { _playerInstance = value; } }
}
