/*
 * Contract shared by the basic and pooled instantiators for creating and disposing of instances.
 */
using UnityEngine;

public interface IInstantiator {
    GameObject Create(Transform parent, Vector3 position, Quaternion rotation);
    void Destroy(GameObject obj);
    void Cleanup();

    int MaxInstanceCount {
        get;
    }
}
