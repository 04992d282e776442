/*
 * Holds where a pooled character is pointing: nothing, a target object or a direction, plus an
 * offset, an angle randomization value and when the mode last changed. Mode and target have
 * internal setters so changes go through CharacterPointingStateUtils, which stamps the change
 * time. Everything is reset when the object comes out of the pool.
 */
using UnityEngine;

public class CharacterPointingState : AutoSystemData<CharacterPointingState>, IPoolInitHandler
{
    CharacterPointAtMode _pointAtMode;
    public CharacterPointAtMode pointAtMode { get { return _pointAtMode; } internal set { _pointAtMode = value; } }

    GameObject _pointAtTarget;
    public GameObject pointAtTarget { get { return _pointAtTarget; } internal set { _pointAtTarget = value; } }

    Vector2 _pointAtDirection;
    public Vector2 pointAtDirection { get { return _pointAtDirection; } set { _pointAtDirection = value; } }

    internal float pointModeChangedTime;

    Vector2 _pointAtTargetOffset;
    public Vector2 pointAtTargetOffset { get { return _pointAtTargetOffset; } set { _pointAtTargetOffset = value; } }

    internal float pointAngleRandomization;

    public void InitFromPoolBeforeEnable()
    {
        pointAtMode = CharacterPointAtMode.NotPointing;
        pointAtTarget = null;
        pointAtDirection = Vector2.zero;
        pointAtTargetOffset = Vector2.zero;

        // Stamping the time here makes a reused character start as if it had just stopped
        // pointing.
        pointModeChangedTime = Time.time;
        pointAngleRandomization = 0;
    }
}
