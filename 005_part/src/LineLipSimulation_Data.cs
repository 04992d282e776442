/*
 * Settings for the spring-damper step in LineNormalPhysics.PhysicsStepJob: a component points to
 * an asset, and the asset holds the constants, which start from Default.
 */
using System;
using UnityEngine;

public class LineNormalSimulation : AutoSystemData<LineNormalSimulation>
{
	public NormalPhysicsLineSimulationSettingsAsset settingsAsset;
}

[Serializable]
public struct NormalPhysicsLineSimulationSettings
{
	/// <summary>
	/// Stiffness that pulls each entry toward the midpoint of its neighbours; springToZero pulls it
	/// back toward zero offset.
	/// </summary>
	public float springToNext;
	public float springToZero;
	public float damping;

	public static NormalPhysicsLineSimulationSettings Default
	{
		get
		{
			return new NormalPhysicsLineSimulationSettings()
			{
				springToNext = 2000f,
				springToZero = 100f,
				damping = 10f,
			};
		}
	}
}

public class NormalPhysicsLineSimulationSettingsAsset : ScriptableObject
{
	public NormalPhysicsLineSimulationSettings settings = NormalPhysicsLineSimulationSettings.Default;
}
