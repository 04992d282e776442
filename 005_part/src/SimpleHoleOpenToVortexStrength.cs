using UnityEngine;

public class SimpleHoleOpenToVortexStrength : AutoSystemData<SimpleHoleOpenToVortexStrength>
{
    public GameObject holeObject;

    public class Sys : SimpleSystem<SimpleHoleOpenToVortexStrength>
    {
        protected override void OnUpdateInstance(SimpleHoleOpenToVortexStrength obj)
        {
            ParticleVortex particles=obj.GetComponent<ParticleVortex>();
            SimpleHoleOpenState toHole = obj.holeObject.GetComponent<SimpleHoleOpenState>();
            // Passes the open amount through unchanged.
            particles.lerp = toHole.holeOpenLerp;
        }
    }
}
