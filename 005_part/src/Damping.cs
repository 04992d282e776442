/*
 * Data component holding one damping factor, 1 by default.
 */
using UnityEngine;

public class Damping : AutoSystemData<Damping>
{
    public float damping = 1.0f;
}
