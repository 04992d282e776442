/*
 * Like the travelling wave, but on each line the wavelength is stretched so a whole number of
 * waves fits its length. Here position counts cycles, so speed is in cycles per second. Each cell
 * adds sin(2π(position + cellPos/loops))·pressure·dt.
 */
using System.Collections.Generic;
using UnityEngine;
using Unity.Mathematics;
using Debug = UnityEngine.Debug;

public class FluidPressureWavesSynchronized : AutoSystemData<FluidPressureWavesSynchronized>
{
    public float position = 0;
    public float speed = 0;
    public float size = 0;
    public float pressure = 0;

    public class Sys : SimpleSystem<FluidPressureWavesSynchronized>
    {
        List<LinePositions> lines = new List<LinePositions>();

        protected override void OnUpdateInstance(FluidPressureWavesSynchronized obj)
        {
            var targetGroup = obj.GetComponent<Fluid1DGroupTarget>();

            if (!targetGroup.targetGroup)
            {
                return;
            }

            targetGroup.targetGroup.GetComponentsInChildren(lines);

            var dt = PhysicsTime.dt;

            obj.position += dt * obj.speed;

            for (int i = 0; i < lines.Count; i++)
            {
                LineInput(obj, lines[i].gameObject);
            }
        }

        static void LineInput(FluidPressureWavesSynchronized obj, GameObject objLineObject)
        {
            var fluid = objLineObject.GetComponent<Fluid1D>();
            var lineLength = objLineObject.GetComponent<LineLength>();

            if (!lineLength)
            {
                return;
            }

            if (fluid.cell.Length == 0)
            {
                return;
            }

            var dt = PhysicsTime.dt;

            var cellSize = Fluid1DUtils.GetCellSize(fluid);
            // Wavelength fitted to a whole wave count. Example: length 25, size 10 gives
            // Mathf.Round(2.5) = 2 (half rounds to even) and a wavelength of 12.5. A length below
            // half of size rounds to 0 waves, making the wavelength infinite so every cell gets
            // the same phase.
            var loops = lineLength.length / Mathf.Round(lineLength.length / obj.size);

            for (int i = 0; i < fluid.cell.Length; i++)
            {
                // Cell position measured in wave cycles.
                var pos = cellSize * i / loops;
                var waveForce = (obj.position + pos) * Mathf.PI * 2;
                var state = (Fluid1DCell)fluid.cell[i];
                state.pressure += Mathf.Sin(waveForce) * obj.pressure * dt;
                fluid.cell[i] = (float2)state;
            }
        }
    }
}
