/*
 * Each update, places a sprite shadow on targetSurface under sourceObject. It scales and hides the
 * shadow by the source's height above the surface, measured along the surface's local y axis.
 */
using UnityEngine;


public class ProjectedShadow : AutoSystemData<ProjectedShadow>
{
    public GameObject sourceObject;
    public GameObject targetSurface;
    public float enableThreshold = -2;
    public float enableFadeEnd;
    public float maxScaleDist = 1;
    public float zeroScaleDist = 10;
    public float depthOffset = -0.5f;
    public float depthOffsetStart = 0;
    public float depthOffsetMin = -2;
    public float depthOffsetMax = 2;
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((ProjectedShadow obj) =>
            {
                if (!obj.targetSurface)
                    return;
                
                var relativePos = obj.targetSurface.transform.InverseTransformPoint(obj.sourceObject.transform.position);
                // Dropping local y and z projects the source onto the surface's local x axis.
                var posOnSurface = new Vector3(relativePos.x, 0, 0);
                var worldPosOnSurface = obj.targetSurface.transform.TransformPoint(posOnSurface);

                // InverseLerp clamps to 0..1, so with the defaults a height of 4 gives a scale of
                // (4-10)/(1-10) = 0.67.
                var scale = Mathf.InverseLerp(obj.zeroScaleDist, obj.maxScaleDist, relativePos.y);
                var visibilityFade = Mathf.InverseLerp(obj.enableThreshold, obj.enableFadeEnd, relativePos.y);
                var scaleAlpha = scale * visibilityFade;

                // With the defaults at height 4, (4-0)*-0.5 = -2, which stays within -2..2, so the
                // shadow sits 2 units down along world up.
                obj.transform.position = worldPosOnSurface + Mathf.Clamp((relativePos.y - obj.depthOffsetStart) * obj.depthOffset, obj.depthOffsetMin, obj.depthOffsetMax) * Vector3.up;
                obj.transform.localScale = scaleAlpha * Vector3.one;
                obj.GetComponent<SpriteRenderer>().enabled = relativePos.y > obj.enableThreshold;
            });
        }
    }
}
