/*
 * Runtime state for one definition, created on first play: a shuffle pool, the last clip, the last
 * unthrottled play time and throttle counters.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundDefinitionPlayer : AutoSystemData<SoundDefinitionPlayer>
{
	public SoundDefinition definition;
	internal List<AudioClip> clipPool = new List<AudioClip>();
	internal AudioClip lastPlayedClip;
	internal float lastPlayTime = -999;
	internal int playCountBetweenMinTimeDelaySteps;
	int _currentPlayCount;
	public int currentPlayCount { get { return _currentPlayCount;} set { _currentPlayCount = value; } }
}
