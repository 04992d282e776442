/*
 * Each update, fits the particle system's shape to the WorldRectangle of rectObject, lifted so it
 * does not start below groundObject's height.
 */
using UnityEngine;


public class ParticleBoundsFromWorldRect : AutoSystemData<ParticleBoundsFromWorldRect>
{
    public GameObject rectObject;
    public GameObject groundObject;
    
    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((ParticleBoundsFromWorldRect obj, ParticleSystem particleSystem) =>
            {
                if (!obj.rectObject)
                    return;

                var rect = obj.rectObject.GetComponent<WorldRectangle>().rect;
                if (obj.groundObject)
                {
                    // A negative distance means the rect dips below the ground, so both edges move
                    // up by it and the size is kept; for example, yMin -3 with the ground at -1
                    // shifts the rect up by 2.
                    var groundDist = rect.yMin - obj.groundObject.transform.position.y;
                    if (groundDist < 0)
                    {
                        rect.yMin -= groundDist;
                        rect.yMax -= groundDist;
                    }
                }
            
                var shape = particleSystem.shape;
                shape.scale = rect.size;
                shape.position = rect.center;
            });
        }
    }
}
