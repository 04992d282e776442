/*
 * Sets the HoleEffector2D width on this object from how open the hole in holeObject is:
 * holeOpenLerp goes through MathUtils.InverseLerpUnclamped over the range minHoleLerp to 1, and
 * the result is scaled by maxWidth.
 */
using UnityEngine;

public class HoleOpenToHoleEffector : AutoSystemData<HoleOpenToHoleEffector>
{
    public GameObject holeObject;
    public float minHoleLerp = 0.6f;
    public float maxWidth = 3f;
    
    public class Sys : SimpleSystem<HoleOpenToHoleEffector>
    {
        protected override void OnUpdateInstance(HoleOpenToHoleEffector obj)
        {
            SimpleHoleOpenState holeOpenState = obj.holeObject.GetComponent<SimpleHoleOpenState>();
            HoleEffector2D holeEffector = obj.GetComponent<HoleEffector2D>();
            holeEffector.forceSettings.holeWidth = obj.maxWidth * MathUtils.InverseLerpUnclamped(obj.minHoleLerp, 1f,
                holeOpenState.holeOpenLerp);
        }
    }
}
