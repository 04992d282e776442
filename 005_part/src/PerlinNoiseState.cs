/*
 * Describes a moving Perlin noise field. Step moves the offset by speed times elapsed time, and
 * GetInput shifts a position by that offset and then divides it by the scale per axis.
 */
using System;
using Unity.Mathematics;
using UnityEngine;

[Serializable]
public struct PerlinNoiseState
{
	public Vector2 noiseSpeed;
	public Vector2 noiseScale;
	public Vector2 noiseOffset;

	/// <summary>
	/// Unit speed and scale with no offset, so inputs start out equal to the positions.
	/// </summary>
	public static PerlinNoiseState One
	{
		get
		{
			return new PerlinNoiseState()
			{
				noiseSpeed = Vector2.one,
				noiseScale = Vector2.one,
				noiseOffset = Vector2.zero,
			};
		}
	}
}

public class PerlinNoiseStateUtils
{
	public static void Step(ref PerlinNoiseState noiseState, float deltaTime)
	{
		noiseState.noiseOffset += noiseState.noiseSpeed * deltaTime;
	}

	public static Vector2 GetInput(ref PerlinNoiseState noiseState, Vector2 noiseInput)
	{
		// With offset (0.02,0.02) and scale (2,2), position (4,2) maps to (2.01,1.01).
		return (noiseInput + noiseState.noiseOffset) / noiseState.noiseScale;
	}
}
