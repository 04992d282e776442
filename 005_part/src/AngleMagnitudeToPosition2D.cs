/*
 * Each update, also in edit mode, turns the stored angle and magnitude into a 2D vector with
 * mathutils.angleToVector and writes it to the object's Position2D.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AngleMagnitudeToPosition2D : AutoSystemData<AngleMagnitudeToPosition2D>
{
    public float angle;
    public float magnitude = 1.0f;

    [RunInEditMode]
    public class Sys : SimpleSystem<AngleMagnitudeToPosition2D>
    {
        protected override void OnUpdateInstance(AngleMagnitudeToPosition2D obj)
        {
            var pos = obj.GetComponent<Position2D>();

            pos.position = mathutils.angleToVector(obj.angle, obj.magnitude);
        }
    }
}
