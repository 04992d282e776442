/*
 * Each update, out-of-screen members of a target group are wrapped to the opposite side of a
 * rectangle by whole rectangle widths and heights, and the ones that moved are recorded in
 * wrapped. Wrapping either resets the character's physics position or shifts it by the offset,
 * depending on resetOnWrap. CharacterGroupWrapUtils.SetVisible turns a character's rendering and
 * physics collider on or off together, and zeroes its velocity when hiding it.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterGroupWrap : AutoSystemData<CharacterGroupWrap>
{
    public GameObject wrapRectangleObject;
    public GameObject targetGroupObject;

    /// <summary>
    /// Cleared at the start of every update, so it lists only the characters wrapped in the latest
    /// update.
    /// </summary>
    internal List<Character> wrapped = new List<Character>();

    /// <summary>
    /// When true, the position is reset to the wrapped point. When false, the character is moved by
    /// the wrap offset.
    /// </summary>
    public bool resetOnWrap = true;
    public bool doWrapX = true;
    public bool doWrapY = true;

    public class Sys : SimpleSystem<CharacterGroupWrap>
    {
        protected override void OnUpdateInstance(CharacterGroupWrap obj)
        {
            CharacterGroup group = obj.targetGroupObject.GetComponent<CharacterGroup>();
            obj.wrapped.Clear();
            var rect = obj.wrapRectangleObject.GetComponent<WorldRectangle>().rect;

            for (int i = 0; i < group.groupObjects.Count; i++)
            {
                Character character = group.groupObjects[i];
                if (character.outOfScreen.state.isOut)
                {
                    var pos = character.visiblePosition;
                    // Gives the offset from the rectangle's center in units of its size. An axis
                    // wraps only once this exceeds 0.5, that is, when the character is past the
                    // edge.
                    var dir = (pos - rect.center) / rect.size;

                    // Example: center (0,0), size (10,6), pos (7,1): dir is (0.7,0.17), which
                    // rounds to (1,0), so newPos becomes (7−10,1) = (−3,1). A character more than
                    // 1.5 sizes out wraps by 2.
                    var wrapAmount = new Vector2Int(
                        Mathf.RoundToInt(dir.x),
                        Mathf.RoundToInt(dir.y));

                    var newPos = pos;
                    var didWrap = false;
                    if (obj.doWrapX && wrapAmount.x != 0)
                    {
                        // A positive wrapAmount means the character is to the right, so it moves
                        // left by that many widths.
                        newPos += Vector2.left * wrapAmount.x * rect.width;
                        didWrap = true;
                    }

                    if (obj.doWrapY && wrapAmount.y != 0)
                    {
                        newPos += Vector2.down * wrapAmount.y * rect.height;
                        didWrap = true;
                    }

                    if (didWrap)
                    {
                        if (obj.resetOnWrap)
                        {
                            CharacterPhysicsRigidbodyStateUtils.ResetPosition(character.physicsRigidbodyState, character.outOfScreen, character.inputObjectState, newPos);
                        }
                        else
                        {
                            var delta = newPos - pos;
                            CharacterPhysicsRigidbodyStateUtils.MoveByOffset(character.physicsRigidbodyState, character.outOfScreen, character.inputObjectState, delta);
                        }

                        obj.wrapped.Add(character);
                    }
                }
            }
        }
    }
}

internal static class CharacterGroupWrapUtils
{
    public static void SetVisible(Character character, bool active)
    {
        SpriteAnimationRenderingUtils.SetRenderingEnabled(character.animationPlayer, active);
        CharacterPhysicsRigidbodyStateUtils.SetIsPhysicsColliderEnabled(character.physicsRigidbodyState, active);

        if (!active)
        {
            // Velocity is zeroed only on hiding. Showing the character again leaves its velocity
            // as it was.
            CharacterPhysicsRigidbodyStateUtils.SetPhysicsVelocity(character.physicsRigidbodyState, Vector2.zero);
        }
    }
}
