using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sprites of one frame seen from one look direction, one per renderer.
/// </summary>
[Serializable]
public class SpriteData
{
    public float lookDirectionAngle;
    public bool flipX;
    public List<Sprite> sprites = new List<Sprite>();
    public List<bool> spriteHasVertices = new List<bool>();

    public static implicit operator bool(SpriteData spriteData)
    {
        return !ReferenceEquals(spriteData, null);
    }
}
