/*
 * Plays one randomly chosen sprite animation after each enable. The enable system only raises a
 * flag. The update system consumes the flag on its next pass, clearing the SpriteAnimationPlayer
 * and starting an animation picked from the list.
 */
using System.Collections.Generic;

public class PlayAnimationOnceAfterEnable : AutoSystemData<PlayAnimationOnceAfterEnable>
{
    bool requested;
    public List<SpriteAnimation> animations;

    public class UpdateSys : UpdateSystem
    {
        public override void OnUpdate()
        {
            ForEach<PlayAnimationOnceAfterEnable, SpriteAnimationPlayer>((obj, spriteAnimationPlayer) =>
            {
                if (!obj.requested)
                {
                    return;
                }
                // Cleared before playing, so each enable starts the animation only once.
                obj.requested = false;

                spriteAnimationPlayer.ClearAndPlay(obj.animations.GetRandomItem());
            });
        }
    }

    public class ReactiveEnableSystem : global::ReactiveEnableSystem<PlayAnimationOnceAfterEnable>
    {
        protected override void OnEnable(PlayAnimationOnceAfterEnable obj)
        {
            obj.requested = true;
        }
    }
}
