/*
 * Copies the referenced hole's holeOpenLerp straight into this object's ParticleVortex lerp on
 * every update, with no remapping or clamping here.
 */
using UnityEngine;

public class SimpleHoleOpenToVortexStrength : AutoSystemData<SimpleHoleOpenToVortexStrength>
{
    public GameObject holeObject;

    public class Sys : SimpleSystem<SimpleHoleOpenToVortexStrength>
    {
        protected override void OnUpdateInstance(SimpleHoleOpenToVortexStrength obj)
        {
            ParticleVortex vortex=obj.GetComponent<ParticleVortex>();
            SimpleHoleOpenState holeOpenState = obj.holeObject.GetComponent<SimpleHoleOpenState>();
            vortex.lerp = holeOpenState.holeOpenLerp;
        }
    }
}
