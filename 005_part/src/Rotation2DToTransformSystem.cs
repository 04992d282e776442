/*
 * Writes each Rotation2D angle to its transform as a pure z rotation, replacing any x or y
 * rotation.
 */
using UnityEngine;

public class Rotation2DToTransformSystem:SimpleSystem<Rotation2D>
{
    protected override void OnUpdateInstance(Rotation2D obj)
    {
        obj.transform.rotation= Quaternion.Euler(0f,0f, obj.rotation);
    }
}
