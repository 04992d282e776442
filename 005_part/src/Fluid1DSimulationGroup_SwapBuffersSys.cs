/*
 * Exchanges the cell and prevCell handles on each Fluid1D, turning the newest state into the
 * previous one without copying.
 */
using UnityEngine;
using Unity.Collections;

public class Fluid1DSimulationGroup_SwapBuffersSys : SimpleSystem<Fluid1D>
{
    protected override void OnUpdateInstance(Fluid1D obj)
    {
        var temp = obj.prevCell;
        obj.prevCell = obj.cell;
        obj.cell = temp;
    }
}
