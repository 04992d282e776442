/*
 * Camera zoom pipeline. The base zoom is picked from a config using the screen's smaller physical
 * side. One system requests a pick every update, and another applies the first setup whose
 * threshold fits, then clears the request. A float value can drive a spring's target zoom within a
 * range. The spring is reset to that target once, stepped with the physics timestep, and
 * interpolated into the render zoom. The render zoom is then copied into the referenced camera's
 * CameraZoom. The orthographic-size system multiplies baseZoom and zoom into the camera size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class CameraBaseZoomFromScreenSize : AutoSystemData<CameraBaseZoomFromScreenSize>
{
    public CameraZoomConfig zoomConfig;

    /// <summary>
    /// Set true every update by RequestUpdateSys and cleared only after a setup is applied, so a
    /// failed search is retried.
    /// </summary>
    public bool requiresUpdate;

    public class RequestUpdateSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((CameraBaseZoomFromScreenSize obj) =>
            {
                obj.requiresUpdate = true;
            });
        }
    }

    public class UpdateSys : UpdateSystem
    {
        /// <summary>
        /// This logger is named Debug and shadows UnityEngine.Debug inside this system.
        /// </summary>
        static readonly AdvancedLog Debug = new AdvancedLog("")
        {
            mode = AdvancedLog.Mode.Enabled,
            prefix = "Zoom",
        };

        public override void OnUpdate()
        {
            ForEach((CameraBaseZoomFromScreenSize obj, CameraZoom zoom) =>
            {
                if (!obj.requiresUpdate)
                {
                    return;
                }
                ScreenManager screenMan = ScreenManager.Object;
                int setupIndex = -1;

                float minScreenSize = Mathf.Min(screenMan.physicalWidth, screenMan.physicalHeight);

                for (int i = 0; i < obj.zoomConfig.zoomSetups.Count; ++i)
                {
                    var setup = obj.zoomConfig.zoomSetups[i];
                    // Check if smaller than treshold
                    if (setup.physicalSmallerSizeInInches < 0 || minScreenSize < setup.physicalSmallerSizeInInches + 0.01f)
                    {
                        setupIndex = i;
                        break;
                    }
                }

                // Only the initial -1 can reach this branch, which happens when nothing matched.
                // baseZoom then stays as it was, and the warning repeats each update because the
                // flag stays set.
                if (setupIndex < 0 || setupIndex > obj.zoomConfig.zoomSetups.Count - 1)
                {
                    Debug.LogWarning("No valid zoom setup found.");
                    return;
                }

                var setupToUse = obj.zoomConfig.zoomSetups[setupIndex];
                Debug.Log("Set zoom " + setupToUse.name);

                zoom.baseZoom = setupToUse.baseZoom;
                obj.requiresUpdate = false;
            });
        }
    }
}

public class CameraRenderZoom : AutoSystemData<CameraRenderZoom>
{
    [FormerlySerializedAs("renderZoom")]
    public float zoom = 1;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((CameraRenderZoom obj, CameraReferenceObject cameraReference) =>
            {
                // Requires the referenced camera to carry a CameraZoom.
                cameraReference.targetCamera.GetComponent<CameraZoom>().zoom = obj.zoom;
            });
        }
    }
}
public class CameraZoom : AutoSystemData<CameraZoom>
{
    public float baseZoom = 1;
    public float zoom = 1;
}

public class CameraZoomConfig : ScriptableObject
{
    public List<CameraZoomSetup> zoomSetups;
}

[Serializable]
public class CameraZoomSetup
{
    public string name = "name";
    public float physicalSmallerSizeInInches = 2.6932669f;
    [FormerlySerializedAs("scaleFactor")]
    public float baseZoom = 1;
}

public class CameraZoomWorldSettings : AutoSystemData<CameraZoomWorldSettings>
{
    public float targetScreenHeight = 2880;
    public float pixelsPerUnit = 1024;
    public float worldScale = 10;
}

public class FloatValueToZoom : AutoSystemData<FloatValueToZoom>
{
    public GameObject floatValueObject;
    public FloatRange zoomRange = new FloatRange(1, 1);


    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((FloatValueToZoom obj, CameraZoomSpring zoom) =>
            {
                float value = FloatIntValueUtils.GetValue(obj.floatValueObject);
                // The float value is mapped into zoomRange through FloatRangeUtils.GetValue.
                zoom.targetZoom = FloatRangeUtils.GetValue(obj.zoomRange, value);
            });
        }
    }
}

public class CameraZoomSpring : AutoSystemData<CameraZoomSpring>
{
    public float targetZoom = 1;
    public SpringSettings zoomSpringSettings = new SpringSettings()
    {
        dampingRatio = 1,
        spring = 100,
    };
    internal SpringState1D zoomSpring;
    /// <summary>
    /// Starts true so the spring first snaps to its target instead of springing from its default
    /// state.
    /// </summary>
    bool requiresReset = true;

    public class ResetIfNeededSys : SimpleSystem<CameraZoomSpring>
    {
        protected override void OnUpdateInstance(CameraZoomSpring obj)
        {
            if (obj.requiresReset)
            {
                SpringUtils.ResetAtPosition(ref obj.zoomSpring, obj.targetZoom);
                obj.requiresReset = false;
            }
        }
    }

    public class SimulateSys : SimpleSystem<CameraZoomSpring>
    {
        protected override void OnUpdateInstance(CameraZoomSpring obj)
        {
            // The target is refreshed before every step, so changes to targetZoom take effect on
            // the next physics step.
            obj.zoomSpring.targetPos = obj.targetZoom;
            SpringUtils.Step(ref obj.zoomSpring, obj.zoomSpringSettings, PhysicsTime.dt);
        }
    }

    public class InterpolateSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((CameraZoomSpring obj, CameraRenderZoom zoom) =>
            {
                // Interpolates between physics steps with PhysicsTime.interpolationLerp, so the
                // render zoom moves smoothly at frame rate.
                zoom.zoom = SpringUtils.Interpolate(obj.zoomSpring, PhysicsTime.interpolationLerp);
            });
        }
    }
}
