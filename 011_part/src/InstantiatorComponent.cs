/*
 * Builds the actual instantiator lazily: on each update, if none exists yet, it creates a pooled
 * or basic one depending on which sibling component is present, copies prefab and objectName into
 * it, and stores it both on that sibling and here. It then copies the instantiator's instance
 * count into currentPoolSize on every update.
 */
using UnityEngine;

[AddComponentMenu("Playables/Instantiator")]
public class InstantiatorComponent : AutoSystemData<InstantiatorComponent> {

    public GameObject prefab;
    public string objectName;

    public IInstantiator instantiator;

    [HideInInspector]
    internal int currentPoolSize;

    public class Sys : UpdateSystem {
        override public void OnUpdate() {
            ForEach<InstantiatorComponent>((obj) => {

                if (obj.instantiator == null) {
                    // Pool
                    var poolInsta = obj.GetComponent<PoolInstantiatorComponent>();
                    if (poolInsta) {
                        // Setup a GameObjectPoolInstantiator
                        var insta = new GameObjectPoolInstantiator();
                        insta.prefab = obj.prefab;
                        // Idle pooled objects are parented under this object's transform.
                        insta.containerTransform = obj.transform;
                        insta.objectName = obj.objectName;
                        poolInsta.poolInstantiator = insta;

                        // Universal instantiator
                        obj.instantiator = insta;
                    }

                    // Basic
                    var basicInsta = obj.GetComponent<BasicInstantiatorComponent>();
                    // If both sibling components exist, this branch runs last, so the basic
                    // instantiator is the one kept in instantiator.
                    if (basicInsta) {
                        // Setup a BasicInstantiator
                        var insta = new BasicInstantiator();
                        insta.objectName = obj.objectName;
                        insta.prefab = obj.prefab;
                        basicInsta.basicInstantiator = insta;

                        // Universal instantiator
                        obj.instantiator = insta;
                    }

                }

                obj.currentPoolSize = obj.instantiator.MaxInstanceCount;
            });
        }
    }
}
