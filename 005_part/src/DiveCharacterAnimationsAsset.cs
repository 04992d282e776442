/*
 * Asset listing sprite animation sets, one AnimationGroup per variant, each covering glide, idle
 * and push loops and the transitions between them.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class DiveCharacterAnimationsAsset : ScriptableObject
{
	[Serializable]
	public class AnimationGroup
	{
		public SpriteAnimation glide;
		public SpriteAnimation glideBoilGlide;
		public SpriteAnimation glideToIdle;
		public SpriteAnimation glideToPush;
		public SpriteAnimation idle;
		public SpriteAnimation idleBoilIdle;
		public SpriteAnimation push;
		public SpriteAnimation pushToGlide;
	}
	
	public List<AnimationGroup> variants = new List<AnimationGroup>();
}
