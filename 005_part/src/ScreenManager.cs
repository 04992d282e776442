/*
 * Computes screen metrics on each update, in edit mode too, for every ScreenManager the update
 * system visits. Dpi is read from Screen.dpi only once, falling back to defaultDpi when
 * unreported, and in the editor overrideDpi may then replace it. Physical width and height in
 * inches, the aspect ratio, a portrait flag and a zoom factor are derived from that dpi.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScreenManager : AutoSystemData<ScreenManager>
{
    internal float screenDpi;
    internal float physicalDpi;
    internal float physicalHeight;
    internal float physicalWidth;
    internal float orientationBasedZoom;
    internal bool isPortrait;
    internal float aspect;

    public bool overrideDpiEnabled = false;
    public float defaultDpi = 92;
    public float overrideDpi = 109;

    private bool requireDpiUpdate = true;

    [RunInEditMode]
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            UpdateSystem.ForEach((ScreenManager obj) =>
            {
                if (obj.requireDpiUpdate)
                {
                    obj.screenDpi = Screen.dpi;
                    // Screen.dpi reports zero when unknown; zero then falls back to defaultDpi,
                    // for example 92.
                    if (obj.screenDpi <= 0)
                        obj.screenDpi = obj.defaultDpi;

                    obj.requireDpiUpdate = false;
                }

                obj.physicalDpi = obj.screenDpi;

                if (Application.isEditor)
                {
                    if (obj.overrideDpiEnabled)
                        obj.physicalDpi = obj.overrideDpi;
                }

                obj.physicalHeight = Screen.height / obj.physicalDpi;
                obj.physicalWidth = Screen.width / obj.physicalDpi;

                obj.aspect = (float)Screen.width / Screen.height;
                obj.isPortrait = obj.aspect < 1;

                // Portrait 1080 by 1920 gives aspect 0.5625, so zoom 0.5625; landscape always
                // gives zoom 1.
                obj.orientationBasedZoom = obj.isPortrait ? obj.aspect : 1f;
            });
        }
    }
}
