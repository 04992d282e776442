/*
 * Four jump modes; JumpActive is zero, the default for new fields.
 */
using UnityEngine;

public enum JumpMode
{
    JumpActive,
    GetPushed,
    FallPassive,
    Run,
}
