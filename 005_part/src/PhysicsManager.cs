/*
 * Stores a PhysicsUpdateFrequency in a private field exposed through a read-write property.
 */
using UnityEngine;

public class PhysicsManager : AutoSystemData<PhysicsManager>
{
    PhysicsUpdateFrequency updateFrequency;
    
    public PhysicsUpdateFrequency physicsUpdateUpdateFrequency { get => updateFrequency; set => updateFrequency = value; }
}
