/*
 * Builds the level list once. For every entry point in the first EntryPointManager, it
 * instantiates the template prefab under this object, names it, and gives it the entry point's
 * preview sprite and address. It then activates the copy. Afterwards the template is destroyed,
 * and wasInitialized stops the pass from running on later frames.
 */
using System;
using UnityEngine;

public class LevelItemInstantiator : AutoSystemData<LevelItemInstantiator> {
    public GameObject prefab;

    private bool wasInitialized;

    public class Sys : UpdateSystem {
        public override void OnUpdate() {
            ForEach((LevelItemInstantiator obj) => {
                // Instantiate level previews once
                if (obj.wasInitialized) 
                    return;
                
                var entryPointManager = FirstInstance<EntryPointManager>.Object;
                for (int i = 0; i < entryPointManager.entryPoints.Count; i++) {
                    var entryPoint = entryPointManager.entryPoints[i];
                    var instance = Instantiate(obj.prefab, obj.transform);
                    instance.name = $"{entryPoint:00} {entryPoint.name}";

                    // The preview component is optional, but every copy must carry an
                    // EntryPointAddressComponent.
                    var scenePreview = instance.GetComponent<UIScenePreview>();
                    if (scenePreview) {
                        scenePreview.previewSprite = entryPoint.sprite;
                    }

                    instance.GetComponent<EntryPointAddressComponent>().address = entryPoint.address;
                    instance.SetActive(true);
                }
                
                // Destroy is deferred to the end of the frame, so the template is detached first
                // to leave this object's children right away.
                obj.prefab.transform.SetParent(null);
                Destroy(obj.prefab);
                obj.wasInitialized = true;
            });
        }
    }
}
