/*
 * Holds the object that a swim character's animations target.
 */
using UnityEngine;

public class SwimCharacterAnimationTarget : AutoSystemData<SwimCharacterAnimationTarget>
{
    public GameObject animationObject;
}
