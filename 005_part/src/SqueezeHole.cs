/*
 * Plain data for a squeeze hole: a list of sprite animations, a next character object, several
 * flags and the owning group. A second component carries one flag.
 */
using System.Collections.Generic;
using UnityEngine;
public class SqueezeHole : AutoSystemData<SqueezeHole>
{
    public List<SpriteAnimation> wallToFlatAnim;
    public GameObject nextCharacter;

    public bool autoFlutsch;
    public bool autoFlutschOnDrag;
    public bool characterIsStuck;

    public SqueezeHoleGroup group;

    public bool wobble;
    public bool noCollision;
}

public class SqueezeHoleCloseWhenStuck : AutoSystemData<SqueezeHoleCloseWhenStuck>
{
    public bool openOtherHoles;
}
