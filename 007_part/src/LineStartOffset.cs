/*
 * Holds a distance by which the noise systems shift their sampling along the line.
 */
using Playables.SystemFramework;
using UnityEngine;

public class LineStartOffset : AutoSystemData<LineStartOffset>
{
    public float offset = 0;
}
