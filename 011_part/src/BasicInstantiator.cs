/*
 * Spawns prefab copies directly with Object.Instantiate and destroys them outright, with no reuse;
 * each copy gets a numbered name and an InstantiatorReference pointing back to this instantiator,
 * and copies that are still alive are tracked in a list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class BasicInstantiator : IInstantiator {

    private int counter = 0;
    public string objectName = "Instance";

    // Interface data
    private GameObject _prefab;
    public GameObject prefab {
        get { return _prefab; }
        set { _prefab = value; }
    }

    private List<GameObject> objects = new List<GameObject>();

    public GameObject Create(Transform parent, Vector3 position, Quaternion rotation) {
        GameObject obj = Object.Instantiate(prefab, position, rotation, parent);
        // Names run from objectName plus 0 upward, for example "Instance 0", "Instance 1", and
        // counter is only ever incremented, so numbers are not reused after Destroy.
        obj.name = string.Format("{0} {1}", objectName, counter);
        obj.SetActive(true);
        counter++;
        objects.Add(obj);

        // Add reference back to instantiator
        if (!obj.GetComponent<InstantiatorReference>()) {
            obj.AddComponent<InstantiatorReference>();
        }
        obj.GetComponent<InstantiatorReference>().instantiator = this;

        return obj;
    }

    public void Destroy(GameObject obj) {
        if (objects.Contains(obj)) {
            objects.Remove(obj);
        }
        Object.Destroy(obj);
    }

    public void Cleanup() {

    }

    public int MaxInstanceCount {
        // Counts the copies created here and not yet destroyed through this object.
        get { return objects.Count; }
    }
}
