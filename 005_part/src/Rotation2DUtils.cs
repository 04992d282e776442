/*
 * Sets a Rotation2D angle and its transform rotation together so that both agree at once.
 */
using UnityEngine;

internal static class Rotation2DUtils
{
    public static void ResetRotation(Rotation2D rotation, float rot)
    {
        rotation.rotation = rot;
        rotation.transform.rotation = Quaternion.Euler(0f, 0f, rot);
    }
}
