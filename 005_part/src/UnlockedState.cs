/*
 * Recomputes every frame whether the object's level is unlocked. A level is unlocked when its
 * address local id is at or below the progress value from the game settings.
 */
using System;

public class UnlockedState : AutoSystemData<UnlockedState> {
    public bool isUnlocked;

    public class Sys : UpdateSystem {
        public override void OnUpdate() {
            ForEach((UnlockedState obj, EntryPointAddressComponent addressComp) => {
                var unlockedLevelId = GameSettingsUtils.GetInt(FirstInstance<GameSettings>.Object.progress);
                obj.isUnlocked = addressComp.address.localId <= unlockedLevelId;
            });
        }
    }
}
