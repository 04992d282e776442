/*
 * Plays each of a falling character's sounds once. A whoosh plays when the body's position first
 * drops to 45 or below while falling; an impact plays on entering Touched.
 */
using System;
using Playables.Actions;
using UnityEngine;

public class FallingCharacterAudio : AutoSystemData<FallingCharacterAudio>
{
	public SoundDefinition impactSound;
	public SoundDefinition wooshSound;
	/// <summary>
	/// These flags are not serialized, so they start false on each load and each sound fires once
	/// per instance.
	/// </summary>
	[NonSerialized] bool   wooshPlayed;
	[NonSerialized] bool   impactSoundPlayed;

	public class Sys : SimpleSystem<FallingCharacterAudio>
	{
		protected override void OnUpdateInstance(FallingCharacterAudio obj)
		{
			var self     = obj.GetComponent<FallingCharacter>();
			var body     = self.fallingObject.GetComponent<PhysicsBody1D>();
			switch (self.currentState)
			{
				case FallingCharacter.State.Falling:
					if (!obj.wooshPlayed && body.position <= 45f)
					{
						SoundInstanceUtils.Play(obj.wooshSound, obj.transform.parent.gameObject);
						obj.wooshPlayed = true;
					}
					break;
				case FallingCharacter.State.Touched:
					if (!obj.impactSoundPlayed)
					{
						SoundInstanceUtils.Play(obj.impactSound, obj.transform.parent.gameObject);
						obj.impactSoundPlayed = true;
					}
					break;
				default:
					break;
			}
		}
	}
}
