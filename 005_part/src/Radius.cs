/*
 * Component holding a single float radius value, with no logic.
 */
using UnityEngine;

public class Radius : AutoSystemData<Radius>
{
    public float value;
}
