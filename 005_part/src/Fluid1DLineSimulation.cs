/*
 * Settings read by the pressure refill system (target, rate cap, and the split between sources and
 * all cells) and by the step system.
 */
using UnityEngine;

public class Fluid1DLineSimulation : AutoSystemData<Fluid1DLineSimulation>
{
    public float targetPressure = 20000;
    public float maxPressureCorrectSpeed = 1000;
    public float pressureCorrectDiffusion = 0.5f;
    public Fluid1DSimulationSettingsAsset simulationSettings;
}
