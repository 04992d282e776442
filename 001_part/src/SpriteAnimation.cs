using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An animation asset: its frames, each shown for frameLengthInTicks animation ticks, and the
/// world offsets by which the frames move the animated object.
/// </summary>
public class SpriteAnimation : ScriptableObject
{
    /// <summary>
    /// Name shared by the variants of one animation, e.g. the directions of one step.
    /// </summary>
    public string baseName;
    public List<SpriteAnimationFrame> frames = new List<SpriteAnimationFrame>();
    /// <summary>
    /// Extra ticks each frame is held; with synchronizedSkipFrames all players step on the same
    /// ticks of the tick count.
    /// </summary>
    public int skipFrames;
    public bool synchronizedSkipFrames;
    public bool allowMirror = true;

    public int frameLengthInTicks => skipFrames + 1;

    /// <summary>
    /// The offset applied when the animation starts: the first frame's.
    /// </summary>
    public Vector2 firstFrameWorldOffset => frames.Count > 0 ? frames[0].worldOffset : Vector2.zero;

    /// <summary>
    /// For each frame, the sum of its own and the later frames' offsets.
    /// </summary>
    public Vector2[] worldOffsetsUntilEnd
    {
        get
        {
            var offsets = new Vector2[frames.Count];
            var sum = Vector2.zero;
            for (var i = frames.Count - 1; i >= 0; i--)
            {
                sum += frames[i].worldOffset;
                offsets[i] = sum;
            }
            return offsets;
        }
    }

    /// <summary>
    /// Distance the frames' offsets cover in all.
    /// </summary>
    public float fullOffsetDistance
    {
        get
        {
            var distance = 0f;
            for (var i = 0; i < frames.Count; i++)
                distance += frames[i].worldOffset.magnitude;
            return distance;
        }
    }

    /// <summary>
    /// Average distance covered per animation tick.
    /// </summary>
    public float movementPerTick => frames.Count > 0 ? fullOffsetDistance / (frames.Count * frameLengthInTicks) : 0f;
}
