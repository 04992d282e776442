/*
 * Tuning for the step job. Default gives 8 sub-steps, no drag, and 0.1 for both the pressure force
 * and the neighbour blend.
 */
using UnityEngine;

[System.Serializable]
public struct Fluid1DSimulationSettings
{
    public int iterationCount;

    public float drag;

    public float pressureForce;
    public float diffusion;

    public static Fluid1DSimulationSettings Default
    {
        get
        {
            return new Fluid1DSimulationSettings()
            {
                iterationCount = 8,
                drag = 0,

                pressureForce = 0.1f,
                diffusion = 0.1f,
            };
        }
    }
}
