/*
 * Pairs a dive animations asset with a variant number.
 */
using UnityEngine;

public class DiveCharacterAnimations : AutoSystemData<DiveCharacterAnimations>
{
	public DiveCharacterAnimationsAsset animationsAsset;
	public int variant;
}
