/*
 * Each frame the button's click state reports a click, opens the configured URL through
 * Application.OpenURL.
 */
using UnityEngine;

public class UIButton_WebLink : AutoSystemData<UIButton_WebLink> {
    public string url = "https://studio.example";

    public class Sys : UpdateSystem {
        public override void OnUpdate() {
            ForEach((UIButton_WebLink obj, ButtonClickState clickState) => {
                if (!clickState.clicked)
                    return;

                Application.OpenURL(obj.url);
            });
        }
    }
}
