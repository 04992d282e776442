/*
 * Drives a list of oscillating pressure sources. Each update it advances every force's phase by
 * 2π·frequency·dt. Then, for each line under the target group, it adds sin(phase)·pressure·dt to
 * every cell's pressure, so all cells of all lines rise and fall together.
 */
using System.Collections.Generic;
using UnityEngine;
using Unity.Mathematics;
using Debug = UnityEngine.Debug;

public class FluidPressureWaves : AutoSystemData<FluidPressureWaves>
{
    [System.Serializable]
    public struct PressureForce
    {
        public float position;
        public float frequency;
        public float pressure;
    }

    public List<PressureForce> forces = new List<PressureForce>();

    public class Sys : SimpleSystem<FluidPressureWaves>
    {
        /// <summary>
        /// Reused each update; GetComponentsInChildren clears and refills it.
        /// </summary>
        List<LinePositions> lines = new List<LinePositions>();

        protected override void OnUpdateInstance(FluidPressureWaves obj)
        {
            var targetGroup = obj.GetComponent<Fluid1DGroupTarget>();

            if (!targetGroup.targetGroup)
            {
                return;
            }

            targetGroup.targetGroup.GetComponentsInChildren(lines);

            var dt = PhysicsTime.dt;

            for(int i = 0; i < obj.forces.Count; i++)
            {
                var f = obj.forces[i];
                // Phase is in radians. Example: frequency 2, dt 0.02 adds about 0.251. The list
                // element is a struct copy, hence the write back.
                f.position += dt * f.frequency * Mathf.PI * 2;
                obj.forces[i] = f;
            }

            for(int i = 0; i < lines.Count; i++)
            {
                LineInput(obj, lines[i].gameObject);
            }
        }

        static void LineInput(FluidPressureWaves obj, GameObject objLineObject)
        {
            var fluid = objLineObject.GetComponent<Fluid1D>();

            var posObject = objLineObject.GetComponent<LinePositions>();

            if (!posObject)
            {
                return;
            }

            if (fluid.cell.Length == 0)
            {
                return;
            }

            for (int f = 0; f < obj.forces.Count; f++)
            {
                var force = obj.forces[f];

                // Same value for every cell, since the force has no spatial term.
                var waveForce = Mathf.Sin(force.position);


                for(int i = 0; i < fluid.cell.Length; i++)
                {
                    var state = (Fluid1DCell)fluid.cell[i];
                    state.pressure += waveForce * force.pressure * PhysicsTime.dt;
                    fluid.cell[i] = (float2)state;
                }
            }
        }
    }
}
