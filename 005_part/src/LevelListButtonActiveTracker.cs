/*
 * Shows only the level buttons that progress has unlocked. Each frame it reads the unlocked level
 * id from the game settings. Only when that id differs from the cached one does it activate
 * children whose address local id is at or below it and deactivate the rest.
 */
using UnityEngine;

public class LevelListButtonActiveTracker : AutoSystemData<LevelListButtonActiveTracker> {
    /// <summary>
    /// This starting value makes the first frame refresh unless the stored progress is exactly
    /// -999.
    /// </summary>
    private int unlockedId = -999;

    public class Sys : UpdateSystem {
        public override void OnUpdate() {
            ForEach((LevelListButtonActiveTracker obj, RectTransform transform) => {
                var unlockedLevelId = GameSettingsUtils.GetInt(FirstInstance<GameSettings>.Object.progress);

                if (obj.unlockedId != unlockedLevelId) {
                    for (int i = transform.childCount - 1; i >= 0; i--) {
                        var childObject = transform.GetChild(i).gameObject;
                        // Every child must carry an EntryPointAddressComponent.
                        var shouldBeActive = childObject.GetComponent<EntryPointAddressComponent>().address.localId <= unlockedLevelId;
                        
                        if (childObject.activeSelf != shouldBeActive) {
                            childObject.SetActive(shouldBeActive);
                        } 
                    }    
                    obj.unlockedId = unlockedLevelId;
                }
            });
        }
    }
}
