/*
 * Pre-warms a pool once: on the first update that reaches it, its system asks the sibling pool
 * instantiator to create poolSize idle objects, or poolSizeEditor when running in the editor, then
 * sets wasFilled so later updates skip it.
 */
using UnityEngine;

[AddComponentMenu("Playables/FillPool")]
[RequireComponent(typeof(PoolInstantiatorComponent))]
public class FillPool : AutoSystemData<FillPool> {

    internal bool wasFilled = false;

    public int poolSizeEditor;
    public int poolSize;

    public class Sys : UpdateSystem {
        override public void OnUpdate() {
            ForEach<FillPool, PoolInstantiatorComponent>((obj, instantiator) => {
                if (obj.wasFilled) {
                    return;
                }
                var size = obj.poolSize;
                if (Application.isEditor) {
                    size = obj.poolSizeEditor;
                }
                instantiator.poolInstantiator.FillPool(size);
                obj.wasFilled = true;
            });
        }
    }
}
