/*
 * Holds a world-space rect, which Unity does not serialize because the field is internal.
 */
using UnityEngine;


[ExecuteInEditMode]
public class WorldRectangle : AutoSystemData<WorldRectangle>
{
    internal Rect rect;
}
