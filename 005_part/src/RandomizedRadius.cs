/*
 * Holds the radius bounds used by the reactive system that randomizes Radius on enable.
 */
using UnityEngine;

public class RandomizedRadius : AutoSystemData<RandomizedRadius>
{
    public float minRadius = 1;
    public float maxRadius = 2;    
}
