/*
 * Groups squeeze holes in a list alongside a falling-group object.
 */
using System.Collections.Generic;
using UnityEngine;
public class SqueezeHoleGroup : AutoSystemData<SqueezeHoleGroup>
{
    public GameObject fallingGroup;
    public List<SqueezeHole> holes = new List<SqueezeHole>();
}
