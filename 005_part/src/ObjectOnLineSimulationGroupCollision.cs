/*
 * Holds per-line lists of 1D collider data and contacts, each created with room for 128 entries;
 * the class has no logic of its own.
 */
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Assertions;

public class ObjectOnLineSimulationGroupCollision : AutoSystemData<ObjectOnLineSimulationGroupCollision>
{
    internal List<Physics1DTempColliderData> collisionData = new List<Physics1DTempColliderData>(128);
    internal List<Physics1DContact> contacts = new List<Physics1DContact>(128);

}
