using UnityEngine;

/// <summary>
/// Each update, the square is resized so it fits the members plus any slots reserved for the ring
/// center. The group radius is set to half the square's diagonal. Each member outside the square is
/// pushed back in along the square's rotated axes, with a force that ramps up across
/// forceFadeDistance.
/// </summary>
public class RectGroupShapeSystem_PhysicsUpdate : SimpleSystem<RectGroupShape>
{
    protected override void OnUpdateInstance(RectGroupShape obj)
    {
        CharacterGroup group = obj.GetComponent<CharacterGroup>();
        DebugOutput debugOutput = obj.GetComponent<DebugOutput>();
        Radius radius = obj.GetComponent<Radius>();

        // Uses the size from the previous update, since size is recomputed only below. Example: a
        // side of 4 gives 2 × 1.414 ≈ 2.83.
        radius.value = obj.size.x / 2 * 1.4142135f;
        
        float characterRadius = CharacterGroupUtils.GetCharacterRadius(group);
        // Expresses ringCenterRadius in character radii. Only a value above 1 reserves extra
        // slots, counted by CirclePacking for the ratio 1/n.
        float targetCenterRadiusNum = obj.ringCenterRadius / characterRadius;
        int targetCenterCount = 0;
        if (targetCenterRadiusNum > 1)
        {
            targetCenterCount = CirclePacking.GetCount(1 / targetCenterRadiusNum);
        }

        // The side is square-packing length for members plus reserved slots, scaled by character
        // radius, plus additionalRadius, and never below minSideLength.
        float length = SquarePacking.GetSideLength((group.groupObjects.Count + targetCenterCount)) * characterRadius +
                       obj.additionalRadius;
        length = Mathf.Max(obj.minSideLength, length);
        obj.size.x = length;
        obj.size.y = length;
        
        // Adds obj.rotation about Z to the transform. The inverse maps world physics positions
        // into the square's own frame.
        Matrix4x4 localMatrix = obj.transform.localToWorldMatrix *
                                Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 0, obj.rotation),
                                    Vector3.one);
        Matrix4x4 inverse = localMatrix.inverse;

        Vector3 dirX = localMatrix.MultiplyVector(Vector3.right);
        Vector3 dirY = localMatrix.MultiplyVector(Vector3.up);

        for (int i = 0; i < group.groupObjects.Count; i++)
        {
            if (group.groupObjects[i] == null)
                continue;
            if (GroupShapeUtils.IsShapePhysicsBlocked(group.groupObjects[i]))
                continue;

            Vector3 local = inverse.MultiplyPoint(group.groupObjects[i].physicsPosition);


            float halfSide = obj.size.x / 2;
            float halfHeight = obj.size.y / 2;

            // Example: halfSide 2, fade 0.1, local.x −2.05: the first term is 0.5 and the second
            // is 0, so normX is 0.5, pushing toward +x. Inside the square both terms are 0. Beyond
            // the fade band the magnitude is 1.
            float normX = Mathf.InverseLerp(-halfSide, -halfSide - obj.forceFadeDistance, local.x) -
                          Mathf.InverseLerp(halfSide, halfSide + obj.forceFadeDistance, local.x);
            float normY = Mathf.InverseLerp(-halfHeight, -halfHeight - obj.forceFadeDistance, local.y) -
                          Mathf.InverseLerp(halfHeight, halfHeight + obj.forceFadeDistance, local.y);

            Vector3 forceX = dirX * normX * obj.forceToTargetCenterMultiplier;
            Vector3 forceY = dirY * normY * obj.forceToTargetCenterMultiplier;

            Vector3 force = forceX + forceY;
            CharacterPhysicsRigidbodyStateUtils.AddForce(group.groupObjects[i].physicsRigidbodyState, (Vector2)force);

            if (debugOutput)
            {
                // A duration of 0 draws the arrow for a single frame.
                DebugExtension.DebugArrow2D(group.groupObjects[i].physicsPosition, force * 0.1f, Color.blue, 0.4f, 0);
            }
        }
    }
}
