/*
 * Pairs a punch target object with a callback taking character and action.
 */
using System;
using UnityEngine;

public struct PunchAction
{
    public GameObject punchTargetObject;
    public Action<Character, PunchAction> onPunch;
}
