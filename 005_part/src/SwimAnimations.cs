/*
 * Sprite animation lists for falling, idle swimming and singing while swimming.
 */
using System.Collections.Generic;

public class SwimAnimations : AutoSystemData<SwimAnimations>
{
    public List<SpriteAnimation> fallingAnims;
    public List<SpriteAnimation> swimmingIdleAnims;
    public List<SpriteAnimation> swimmingSingAnims;
}
