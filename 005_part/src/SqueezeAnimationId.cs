/*
 * Plain data component carrying one integer id.
 */
using UnityEngine;
public class SqueezeAnimationId : AutoSystemData<SqueezeAnimationId>
{
    public int id;
}
