/*
 * Raises water waves from a swimming character's motion. While the character is in the Swimming
 * state and its body is at the surface, it sums the rigidbody's planar travel and the body's
 * vertical bobbing. It raises the wave flag when either sum crosses its threshold.
 */
using UnityEngine;

public class SwimSplashFromMovement : AutoSystemData<SwimSplashFromMovement>
{
    internal float planeMovementSum;
    internal float springMovementSum;
}

public class SwimSplashFromMovementSystem_Update : SimpleSystem<SwimSplashFromMovement>
{
    protected override void OnUpdateInstance(SwimSplashFromMovement obj)
    {
        var physics = obj.GetComponent<SwimCharacterPhysics>();
        var waterSurfaceSplashState = obj.GetComponent<WaterSurfaceSplashState>();
        var state = obj.GetComponent<SwimCharacterState>();
        var rigidbody = obj.GetComponent<Rigidbody2D>();

        var currentState = state.currentState;
        if (currentState == SwimCharacterState.State.Swimming)
        {
            var waterState = SwimCharacterPhysicsUtils.GetWaterState(physics);
            if (waterState == WaterState.Swimming)
            {
                // Speed times frame time gives distance. Example: speed 4 for 0.5 s adds 2, which
                // is just short of the threshold of more than 2.
                obj.planeMovementSum += rigidbody.velocity.magnitude * Time.deltaTime;
                obj.springMovementSum += Mathf.Abs(physics.prevBodyState.position - physics.bodyState.position);

                // A wave flag that is already raised also resets both sums, so a wave from any
                // source restarts the count.
                if (obj.planeMovementSum > 2 || obj.springMovementSum > 1 || waterSurfaceSplashState.triggerWave)
                {
                    obj.planeMovementSum = 0;
                    obj.springMovementSum = 0;
                    waterSurfaceSplashState.triggerWave = true;
                }
            }
        }
    }
}
