/*
 * Each frame, sets the target object's Graphic colour to unlockedColor or lockedColor according to
 * this object's UnlockedState.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockToImageColor : AutoSystemData<UnlockToImageColor> {
    public GameObject targetGraphic;
    public Color unlockedColor;
    public Color lockedColor;
    
    public class Sys : UpdateSystem {
        public override void OnUpdate() {
            ForEach((UnlockToImageColor obj, UnlockedState unlockedState) => {
                obj.targetGraphic.GetComponent<Graphic>().color = unlockedState.isUnlocked ? obj.unlockedColor : obj.lockedColor;
            });
        }
    }
}
