/*
 * Sets this object's particle emission rate from how open the hole in holeObject is.
 */
using UnityEngine;

public class SimpleHoleOpenToParticleSystemEmission : AutoSystemData<SimpleHoleOpenToParticleSystemEmission>
{
    public GameObject holeObject;
    public float minEmission;
    public float maxEmission = 50f;

    public class Sys : SimpleSystem<SimpleHoleOpenToParticleSystemEmission>
    {
        protected override void OnUpdateInstance(SimpleHoleOpenToParticleSystemEmission obj)
        {
            ParticleSystem particles=obj.GetComponent<ParticleSystem>();
            SimpleHoleOpenState holeOpenState = obj.holeObject.GetComponent<SimpleHoleOpenState>();
            // The emission module is a struct, but setting rateOverTime through this copy still
            // changes the particle system.
            var emission = particles.emission;
            // Mathf.Lerp clamps the opening to 0..1, so the defaults 0 and 50 give 40 at an
            // opening of 0.8 and 50 when fully open.
            emission.rateOverTime = new ParticleSystem.MinMaxCurve(Mathf.Lerp(obj.minEmission, obj.maxEmission, holeOpenState.holeOpenLerp));
        }
    }
}
