/*
 * Each update, pushes this object's Position2D into the Position2D on targetObject, the reverse of
 * Position2DFromTarget, which pulls from its target.
 */
using UnityEngine;

public class SetPosition2D : AutoSystemData<SetPosition2D>
{
    public GameObject targetObject;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<SetPosition2D, Position2D>((obj, pos2d) =>
            {
                var targetPos2d = obj.targetObject.GetComponent<Position2D>();
                targetPos2d.position = pos2d.position;
            });
        }
    }
}
