/*
 * Serializable pairing of a tone pitch with the sound that plays it.
 */
using System;

[Serializable]
public class Tone
{
	public TonePitch tonePitch;
	public SoundDefinition sound;

}
