/*
 * Per-variant animation lists for a falling character, indexed by FallingCharacter.animationId,
 * plus a list of angles.
 */
using System.Collections.Generic;
using Playables.Actions;
using UnityEngine;

public class FallingAnimations : AutoSystemData<FallingAnimations>
{
	public List<SpriteAnimation> fallToDropKey;
	public List<SpriteAnimation> fallToDropShadow;
	public List<SpriteAnimation> drop;
	public List<SpriteAnimation> dropToBounce;
	public List<SpriteAnimation> bounce;
	public List<SpriteAnimation> bounceToLie;

	public List<float> angles;
}
