/*
 * Turns one-shot water surface triggers into effects and physics pushes. WaterSurfaceSplashState
 * holds the trigger flags. WaterSurfaceSplashForceSystem pushes nearby rigidbodies for a splash,
 * plunge or appear. WaterSurfaceSplashSystem_Update spawns the matching effect through the first
 * SplashManager for each raised flag and then clears it. Only the update system lowers the flags,
 * so the force system applies its push in each update in which a flag is still raised.
 */
using Playables.SystemFramework;
using UnityEngine;

/// <summary>
/// Raised flags request one effect each at this object's position.
/// </summary>
public class WaterSurfaceSplashState : AutoSystemData<WaterSurfaceSplashState>
{
    internal bool  triggerWave;
    internal bool  triggerSplash;
    internal bool  triggerPlunge;
    internal bool  triggerAppear;
    internal bool  triggerSoundWave;
}

/// <summary>
/// Pushes rigidbodies around a triggered water surface point; only one push happens per update,
/// with splash taking priority over plunge and plunge over appear.
/// </summary>
public class WaterSurfaceSplashForceSystem : SimpleSystem<WaterSurfaceSplashState>
{
    /// <summary>
    /// A reused overlap buffer; at most 128 colliders are handled per trigger.
    /// </summary>
    private readonly Collider2D[] results = new Collider2D[128];
    
    protected override void OnUpdateInstance(WaterSurfaceSplashState obj)
    {
        if (!obj.triggerSplash && !obj.triggerPlunge && !obj.triggerAppear)
        {
            return;
        }

        Vector2 pos = obj.transform.position;
        float radius = 10.0f;
        int force = 0;
        if (obj.triggerSplash)
        {
            force = 1000;
            radius = 10.0f;
        }
        else if (obj.triggerPlunge)
        {
            // The negative force pulls nearby bodies toward the point instead of pushing them
            // away.
            force = -30;
            radius = 10.0f;
        }
        else if (obj.triggerAppear)
        {
            force = 100;
            radius = 2.0f;
        }
        var count = Physics2D.OverlapCircleNonAlloc(pos, radius,results);
        
        for (int i = 0; i < count; i++)
        {
            if (results[i].attachedRigidbody == null)
                continue;
            // Colliders belonging to the water object's own body are skipped.
            if (results[i].attachedRigidbody.gameObject == obj.gameObject)
                continue;
            Vector2 worldDir = results[i].attachedRigidbody.position - pos;
            var      magnitude = worldDir.magnitude;
            Vector2 normal    = worldDir / magnitude;

            // Strength falls off as force divided by distance and is capped at 1000. A splash at
            // distance 2 gives 500, and at 0.5 it would give 2000 but is capped to 1000. A plunge
            // at distance 3 gives -10, which the cap leaves as it is.
            var strength = Mathf.Min(1000f, (1f / magnitude) * force);
            Vector2 finalForce =  normal * strength;
            results[i].attachedRigidbody.AddForce( finalForce);
        }
    }
}

/// <summary>
/// Spawns effects for raised trigger flags and lowers each flag after use.
/// </summary>
public class WaterSurfaceSplashSystem_Update : UpdateSystem
{
    public override void OnUpdate()
    {
        ForEach((WaterSurfaceSplashState obj, Transform transform) =>
        {
            var splashManager = FirstInstance<SplashManager>.Object;
            // The flags are checked independently, so several effects can spawn from one object in
            // the same update.
            if (obj.triggerSplash)
            {
                InstantiatorUtils.Create(splashManager.splashInstantiator,     splashManager.container.transform, transform.position);
                obj.triggerSplash    = false;
            }

            if (obj.triggerWave)
            {
                InstantiatorUtils.Create(splashManager.waveInstantiator, splashManager.container.transform, transform.position);
                obj.triggerWave = false;
            }

            if (obj.triggerPlunge)
            {
                InstantiatorUtils.Create(splashManager.plungeInstantiator, splashManager.container.transform, transform.position);
                obj.triggerPlunge = false;
            }

            if (obj.triggerAppear)
            {
                InstantiatorUtils.Create(splashManager.surfaceInstantiator, splashManager.container.transform, transform.position);
                obj.triggerAppear = false;
            }
            
            if (obj.triggerSoundWave)
            {
                InstantiatorUtils.Create(splashManager.soundWaveInstantiator, splashManager.container.transform, transform.position);
                obj.triggerSoundWave = false;
            }
        });
        
    }
}
