/*
 * Components placed on a spawner's settings object. CharacterDiveSpawnUtils.Init looks each one up
 * with GetComponent and, when it is present, writes its value into every spawned dive character.
 * The empty classes work only as presence flags.
 */
using UnityEngine;

/*
 *  This file contains components which are used to specify some parameters of characters
 *  when they spawned by spawner.
 */

public class DiveCharacterSpawnSetting_Drag : AutoSystemData<DiveCharacterSpawnSetting_Drag> {
	/// <summary>
	/// Written to each spawned Rigidbody2D's drag.
	/// </summary>
	public float drag = 1f;
}

/// <summary>
/// Presence enables the two hole-check components on each spawned character.
/// </summary>
public class DiveCharacterSpawnSetting_EnableHoleCheck : AutoSystemData<DiveCharacterSpawnSetting_EnableHoleCheck> {
}

public class DiveCharacterSpawnSetting_RandomizeVariant : AutoSystemData<DiveCharacterSpawnSetting_RandomizeVariant> {
	/// <summary>
	/// The bag lives on this component instance, so successive spawns from the same settings object
	/// keep drawing from one sequence of the variants 0, 1 and 2.
	/// </summary>
	internal RandomBag<int> randomBag = new RandomBag<int>(new [] { 0, 1, 2 });
}

/// <summary>
/// Presence gates the repel block. The radius and force settings below are ignored without it.
/// </summary>
class DiveCharacterSpawnSetting_Repel : AutoSystemData<DiveCharacterSpawnSetting_Repel> {
}

class DiveCharacterSpawnSetting_RepelForce : AutoSystemData<DiveCharacterSpawnSetting_RepelForce> {
	/// <summary>
	/// Applied as the point effector's force magnitude.
	/// </summary>
	public float force = 600f;
}

class DiveCharacterSpawnSetting_RepelRadius : AutoSystemData<DiveCharacterSpawnSetting_RepelRadius> {
	/// <summary>
	/// Applied to the collider on the effector's object.
	/// </summary>
	public float radius = 5f;
}

public class DiveCharacterSpawnSetting_Variant : AutoSystemData<DiveCharacterSpawnSetting_Variant> {
	/// <summary>
	/// Init applies this after RandomizeVariant, so it wins when both are present.
	/// </summary>
	public int variant;
}

public class DiveCharacterSpawnSetting_Velocity : AutoSystemData<DiveCharacterSpawnSetting_Velocity> {
	public Vector2 velocity;
}
