/*
 * Plays the hole's wall-to-flat animation, chosen by its animation id, once each time the wobble
 * flag is raised, then clears the flag.
 */
using UnityEngine;

public class SqueezeHoleAnimationSystem_Update : SimpleSystem<SqueezeHole>
{
    protected override void OnUpdateInstance(SqueezeHole obj)
    {
        var player = obj.GetComponent<SpriteAnimationPlayer>();
        var id = obj.GetComponent<SqueezeAnimationId>();
        if (obj.wobble)
        {
            player.ClearAndPlay(obj.wallToFlatAnim[id.id]);
            obj.wobble = false;
        }
    }
}
