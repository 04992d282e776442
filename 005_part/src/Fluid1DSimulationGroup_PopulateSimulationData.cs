/*
 * Wires each line item to its Fluid1D each update: prevCell becomes the source, cell becomes the
 * target, and the length is copied.
 */
using UnityEngine;

public class Fluid1DSimulationGroup_PopulateSimulationData : UpdateSystem {
    public override void OnUpdate () {
        UpdateSystem.ForEach((LineSimulationItem obj, Fluid1D fluid) =>
        {
            obj.sourceBuffer = fluid.prevCell;
            obj.targetBuffer = fluid.cell;
            obj.simulationLength = fluid.length;
        });
    }
}
