/*
 * Settings for a debug image of a Fluid1D: colour gradients and min/max bounds for pressure and
 * velocity, plus the texture and sprite.
 */
using UnityEngine;

public class Fluid1DDebugTexture : AutoSystemData<Fluid1DDebugTexture>
{
    public Fluid1D fluidSource;
    public Gradient pressureGradient;
    public Gradient velocityGradient;
    public float maxPressure = 100000;
    public float minPressure = 10000;
    public float maxVelocity = 1;
    public float minVelocity = -1;
    public Texture2D texture;
    public Sprite sprite;
}
