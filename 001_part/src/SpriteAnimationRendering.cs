using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The renderers a SpriteAnimationPlayer shows its frames on, the camera the look direction is
/// relative to, and what was drawn last, so a frame is only redrawn when something changed.
/// </summary>
public class SpriteAnimationRendering : MonoBehaviour
{
    public List<SpriteRenderer> renderers = new List<SpriteRenderer>();
    /// <summary>
    /// The main camera's transform when left empty.
    /// </summary>
    public Transform cameraRoot;
    public bool preferMirrored;
    public bool isRenderingEnabled = true;
    public bool isDirty = true;
    public SpriteAnimationFrame lastShownFrame;
    public float lastCameraAngle;
    public float lastLookDirectionAngle;
}
