/*
 * Each update, halts the animation player and shows the frame chosen by the shadow source's z
 * rotation.
 */
using UnityEngine;


public class ProjectedShadowAnimation : AutoSystemData<ProjectedShadowAnimation>
{
    public SpriteAnimation anim;

    public class Sys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach((ProjectedShadowAnimation obj, ProjectedShadow shadow, SpriteAnimationPlayer animationPlayer) =>
            {
                animationPlayer.isPlaying = false;
                // Taking the absolute DeltaAngle folds z into 0..180, so 90 and 270 both give the
                // middle frame, for example index 4 with 9 frames.
                var frame = Mathf.RoundToInt(Mathf.InverseLerp(0, 180, Mathf.Abs(Mathf.DeltaAngle(0, shadow.sourceObject.transform.rotation.eulerAngles.z))) * (obj.anim.frames.Count - 1));
                SpriteAnimationPlayerUtils.ClearAndPlay(animationPlayer, obj.anim, frame, null);
            });
        }
    }
}
