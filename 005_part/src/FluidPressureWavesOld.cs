/*
 * Pushes a travelling sine wave of pressure through the lines under the target group. Each update,
 * position moves by speed·dt. Each cell then gets sin(2π(cellPos − position)/size)·pressure·dt
 * added to its pressure, so size acts as the wavelength.
 */
using System.Collections.Generic;
using UnityEngine;
using Unity.Mathematics;
using Debug = UnityEngine.Debug;

public class FluidPressureWavesOld : AutoSystemData<FluidPressureWavesOld>
{
    public float position = 0;
    public float speed = 0;
    public float size = 0;
    public float pressure = 0;

    public class Sys : SimpleSystem<FluidPressureWavesOld>
    {
        List<LinePositions> lines = new List<LinePositions>();

        protected override void OnUpdateInstance(FluidPressureWavesOld obj)
        {
            var targetGroup = obj.GetComponent<Fluid1DGroupTarget>();

            if (!targetGroup.targetGroup)
            {
                return;
            }

            targetGroup.targetGroup.GetComponentsInChildren(lines);

            var dt = PhysicsTime.dt;

            obj.position += dt * obj.speed;

            for(int i = 0; i < lines.Count; i++)
            {
                LineInput(obj, lines[i].gameObject);
            }
        }

        static void LineInput(FluidPressureWavesOld obj, GameObject objLineObject)
        {
            var fluid = objLineObject.GetComponent<Fluid1D>();

            var posObject = objLineObject.GetComponent<LinePositions>();
            var linePos = objLineObject.GetComponent<LineStartOffset>();

            if (!posObject)
            {
                return;
            }

            if (fluid.cell.Length == 0)
            {
                return;
            }

            var dt = PhysicsTime.dt;

            var cellSize = Fluid1DUtils.GetCellSize(fluid);

            for (int i = 0; i < fluid.cell.Length; i++)
            {
                // Cell position along the line, shifted by the line's LineStartOffset.
                var pos = cellSize * i + linePos.offset;
                // Example: size 10, position 2, cell at 4.5 gives sin(0.25·2π) = 1, a crest.
                // Raising position moves crests toward larger positions.
                var waveForce = Mathf.Sin((-obj.position + pos) / obj.size * Mathf.PI * 2);

                var state = (Fluid1DCell)fluid.cell[i];
                state.pressure += waveForce * obj.pressure * dt;
                fluid.cell[i] = (float2)state;
            }
        }
    }
}
