/*
 * Asset wrapper that lets several networks share one settings set, which starts from Default.
 */
using UnityEngine;

public class Fluid1DSimulationSettingsAsset : ScriptableObject
{
    public Fluid1DSimulationSettings settings = Fluid1DSimulationSettings.Default;
}
