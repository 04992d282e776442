/*
 * Holds the pooled instantiator that InstantiatorComponent's update system builds and FillPool
 * fills.
 */
using UnityEngine;

[AddComponentMenu("Playables/PoolInstantiator")]
public class PoolInstantiatorComponent : AutoSystemData<PoolInstantiatorComponent> {

    public GameObjectPoolInstantiator poolInstantiator;
}
