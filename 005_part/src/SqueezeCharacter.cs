/*
 * Plain data for a squeezing character: its hole object, current and next state, two out flags,
 * its position in the hole and some option flags. A second component holds a list of sprite
 * animations.
 */
using System.Collections.Generic;
using UnityEngine;
public class SqueezeCharacter : AutoSystemData<SqueezeCharacter>
{
    public GameObject holeObject;
    public State state;

    public State nextState;

    public bool wasOut;

    public bool isOut;

    public bool autoFlutsch;

    public PositionInHole positionInHole;

    public bool noCollision;

    public enum PositionInHole
    {
        None,
        Main,
        Next,
    }

    public enum State
    {
        NotStarted,
        Peeking,
    }
}
public class SqueezeCharacterAnimations : AutoSystemData<SqueezeCharacterAnimations>
{
    public List<SpriteAnimation> squeeze;
}
