/*
 * Holds a mixer group that SoundSource applies to the sound it starts.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MixerOverride : MonoBehaviour 
{
	public AudioMixerGroup mixerGroup;
}
