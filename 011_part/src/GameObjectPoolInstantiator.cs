/*
 * Recycles prefab copies instead of destroying them: idle objects sit deactivated under
 * containerTransform in pool, and handed-out ones are tracked in activeFromPool. Create pops the
 * last idle object, making a new one when the pool is empty, moves it into place and runs its
 * IPoolInitHandlers before enabling it. Destroy disables it, runs its IPoolReturnHandlers and
 * pushes it back. Handler components are looked up once per object when it enters the pool and
 * cached in two dictionaries keyed by that object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class GameObjectPoolInstantiator : IInstantiator {

    GameObject _prefab;
    List<GameObject> activeFromPool = new List<GameObject>();

    List<GameObject> pool = new List<GameObject>();

    Dictionary<GameObject, IPoolInitHandler[]> poolInitHandlers = new Dictionary<GameObject, IPoolInitHandler[]>();
    Dictionary<GameObject, IPoolReturnHandler[]> poolReturnHandlers = new Dictionary<GameObject, IPoolReturnHandler[]>();

    public Transform containerTransform;

    public bool debug = false;

    // Interface data
    public GameObject prefab {
        get { return _prefab; }
        set { _prefab = value; }
    }
    public string objectName;
    int counter = 0;


    /// <summary>
    /// Registers a new object and may run only once per object, since Dictionary.Add throws on a
    /// key already present; returning objects go through ReturnToPool instead. Handler components
    /// added to the object later are not picked up.
    /// </summary>
    public void AddToPool(GameObject obj) {
        pool.Add(obj);

        var returnHandler = obj.GetComponents<IPoolReturnHandler>();
        if (returnHandler.Length > 0) {
            poolReturnHandlers.Add(obj, returnHandler);
        }
        var initHandler = obj.GetComponents<IPoolInitHandler>();
        if (initHandler.Length > 0) {
            poolInitHandlers.Add(obj, initHandler);
        }

        obj.SetActive(false);
        obj.transform.SetParent(containerTransform);

        if (debug) {
            Debug.LogFormat("Added object to pool: '{0}'", obj);
        }
    }

    public void FillPool(int startPoolSize) {
        for (int i = 0; i < startPoolSize; i++) {
            CreateInstanceInPool();
        }
    }

    public GameObject Create(Transform parent, Vector3 position, Quaternion rotation) {
        var obj = GetFromPool();
        if (obj == null) {
            // An empty pool grows by one, so after FillPool(5) the sixth Create call builds a new
            // instance.
            CreateInstanceInPool();
            obj = GetFromPool();
        }
        activeFromPool.Add(obj);

        obj.transform.SetParent(parent);
        obj.transform.position = position;
        obj.transform.rotation = rotation;

        // Set reference back to instantiator
        obj.GetComponent<InstantiatorReference>().instantiator = this;

        // Call IPoolInitHandler
        if (poolInitHandlers.ContainsKey(obj)) {
            for (int i = 0; i < poolInitHandlers[obj].Length; i++) {
                poolInitHandlers[obj][i].InitFromPoolBeforeEnable();
            }
        }

        // Enabling comes after the init handlers, so they run while the object is still inactive
        // and before its OnEnable.
        obj.gameObject.SetActive(true);

        if (debug) {
            Debug.LogFormat("Activate pool obj '{0}'", obj);
        }

        return obj;
    }

    public void ReturnAllToPool() {
        // Counts down from the end because each Destroy call takes its object out of
        // activeFromPool while the loop runs.
        for (int i = activeFromPool.Count - 1; i >= 0; i--) {
            Destroy(activeFromPool[i]);
        }
    }

    public void Destroy(GameObject obj) {
        if (obj == null) {
            Debug.LogErrorFormat("Can't deactivate obj '{0}' beacuse it doesn't exist", obj);
        }

        // Remove from active
        activeFromPool.RemoveBySwap(obj);

        obj.gameObject.SetActive(false);
        ReturnToPool(obj);
        obj.transform.SetParent(containerTransform);

        if (debug) {
            Debug.LogFormat("Deactivate '{0}' back to pool", obj);
        }
    }

    void CreateInstanceInPool() {
        if (prefab == null) {
            return;
        }
        
        var obj = GameObject.Instantiate(prefab);

        obj.name = string.Format("{0} {1}", objectName, counter++);

        // Add reference back to instantiator
        if (!obj.GetComponent<InstantiatorReference>()) {
            obj.AddComponent<InstantiatorReference>();
        }

        AddToPool(obj);
    }

    GameObject GetFromPool() {
        if (pool.Count == 0) {
            return null;
        }
        var last = pool[pool.Count - 1];
        pool.RemoveAt(pool.Count - 1);
        return last;
    }

    void ReturnToPool(GameObject obj) {

        // Call IPoolReturnHandler
        if (poolReturnHandlers.ContainsKey(obj)) {
            for (int i = 0; i < poolReturnHandlers[obj].Length; i++) {
                poolReturnHandlers[obj][i].ResetForPooling();
            }
        }

        if (obj == null) {
            Debug.LogErrorFormat("Can't return object '{0}' to pool beacuse it doesn't exist", obj);
        }
        pool.Add(obj);
    }


    public void Cleanup() {
        // Do any cleanup stuff
        ReturnAllToPool();
    }

    public int MaxInstanceCount {
        // Total objects this pool owns, idle plus handed out: after FillPool(5) and six Create
        // calls this gives 0 + 6 = 6.
        get { return pool.Count + activeFromPool.Count; }
    }

}
