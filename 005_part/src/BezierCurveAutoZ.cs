/*
 * Spreads z values evenly along the BezierCurve3D on the same object, in edit mode as well. Each
 * point's position and both of its handles get one z value, interpolated linearly from startZ at
 * the first point to endZ at the last. The values are rewritten on every update.
 */
using Playables.Bezier;

[UnityEngine.ExecuteInEditMode]
public class BezierCurveAutoZ : AutoSystemData<BezierCurveAutoZ>
{
    public float startZ = 0;
    public float endZ = 1;

    [RunInEditMode]
    public class Sys : SimpleSystem<BezierCurveAutoZ>
    {
        protected override void OnUpdateInstance(BezierCurveAutoZ obj)
        {
            var bezierCurve3D = obj.GetComponent<BezierCurve3D>();
            if (!bezierCurve3D)
            {
                return;
            }

            for (int i = 0; i < bezierCurve3D.points.Count; i++)
            {
                // Maps the index to 0..1: with 5 points, i = 2 gives 0.5, so z lies midway between
                // startZ and endZ. A single point gives 0 and takes startZ.
                var unit = UnityEngine.Mathf.InverseLerp(0, bezierCurve3D.points.Count - 1, i);
                var point = bezierCurve3D.points[i];
                float z = UnityEngine.Mathf.Lerp(obj.startZ, obj.endZ, unit);

                var newPosition = point.position;
                newPosition.z = z;
                point.position = newPosition;

                var newInHandle = point.inHandle;
                newInHandle.z = z;
                point.inHandle = newInHandle;

                var newOutHandle = point.outHandle;
                newOutHandle.z = z;
                point.outHandle = newOutHandle;

                bezierCurve3D.points[i] = point;
            }
        }
    }
}
