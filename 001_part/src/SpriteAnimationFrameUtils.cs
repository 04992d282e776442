using UnityEngine;

public static class SpriteAnimationFrameUtils
{
    /// <summary>
    /// The frame's sprite data whose look direction is closest to the angle, or null when the
    /// frame has none.
    /// </summary>
    public static SpriteData GetSpriteDataInDirection(SpriteAnimationFrame frame, float angle)
    {
        SpriteData closest = null;
        var closestDelta = float.MaxValue;
        for (var i = 0; i < frame.spriteData.Count; i++)
        {
            var delta = Mathf.Abs(Mathf.DeltaAngle(angle, frame.spriteData[i].lookDirectionAngle));
            if (delta < closestDelta)
            {
                closestDelta = delta;
                closest = frame.spriteData[i];
            }
        }
        return closest;
    }
}
