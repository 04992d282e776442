/*
 * Holds the BasicInstantiator that InstantiatorComponent's update system builds and assigns.
 */
using UnityEngine;

[AddComponentMenu("Playables/BasicInstantiator")]
public class BasicInstantiatorComponent : AutoSystemData<BasicInstantiatorComponent> {

    public BasicInstantiator basicInstantiator;
}
