using UnityEngine;

/// <summary>
/// Math methods for character stuff.
/// </summary>
public static class CharacterMathUtils
{
    /// <summary>
    /// Vectors shorter than this are returned as they are, whatever maxLength is.
    /// </summary>
    private static readonly float epsilon = Mathf.Epsilon * 100;
    private static readonly float epsilonSqr = epsilon * epsilon;

    /// <summary>
    /// Clamp a <see cref="Vector2"/>'s length to a max value.
    /// </summary>
    public static Vector2 ClampMagnitude(Vector2 vector, float maxLength)
    {
        float vectorSqrLength = vector.sqrMagnitude;
        if (vectorSqrLength <= epsilonSqr)
            return vector;

        // For example, (3,4) with maxLength 2 becomes (1.2,1.6).
        if (vectorSqrLength > maxLength * maxLength)
        {
            float vectorLength = Mathf.Sqrt(vectorSqrLength);
            return (vector / vectorLength) * maxLength;
        }
        
        return vector;
    }
}
