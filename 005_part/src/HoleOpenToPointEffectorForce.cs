/*
 * Sets this object's PointEffector2D force magnitude from how open the hole in holeObject is,
 * blending between minForce and maxForce.
 */
using UnityEngine;

public class HoleOpenToPointEffectorForce : AutoSystemData<HoleOpenToPointEffectorForce>
{
    public GameObject holeObject;
    public float minForce;
    public float maxForce = -10f;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<HoleOpenToPointEffectorForce>((obj) =>
            {
                SimpleHoleOpenState holeOpenState = obj.holeObject.GetComponent<SimpleHoleOpenState>();
                PointEffector2D pointEffector = obj.GetComponent<PointEffector2D>();
                // Mathf.Lerp clamps the opening to 0..1, so with the defaults minForce 0 and
                // maxForce -10, an opening of 0.8 gives -8 and a full opening gives -10.
                pointEffector.forceMagnitude = Mathf.Lerp(obj.minForce, obj.maxForce, holeOpenState.holeOpenLerp);
            });
        }
    }
}
