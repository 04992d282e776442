/*
 * Component holding a public list of GameObject references.
 */
using System.Collections.Generic;
using UnityEngine;

public class PhysicsBody1DGroupLines : AutoSystemData<PhysicsBody1DGroupLines>
{
    public List<GameObject> objects = new List<GameObject>();
}
