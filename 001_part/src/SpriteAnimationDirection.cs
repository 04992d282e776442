using UnityEngine;

/// <summary>
/// The direction an animated object looks in, as an angle in degrees (0 along +x,
/// counter-clockwise) or as a vector.
/// </summary>
public class SpriteAnimationDirection : MonoBehaviour
{
    public float lookDirectionAngle;

    public Vector2 lookDirVector
    {
        get => mathutils.angleToVector(lookDirectionAngle);
        set => lookDirectionAngle = mathutils.vectorToAngle(value);
    }
}
