/*
 * Inside or Outside; Undefined is minus one, so the default is Inside.
 */
using UnityEngine;

public enum Location
{
    Undefined = -1,
    Inside,
    Outside
}
