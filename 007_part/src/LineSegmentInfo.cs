/*
 * Marks a spot on a line as two point indices and an interpolation fraction between them.
 */
using System;

public struct LineSegmentInfo
{
    public readonly int id1;
    public readonly int id2;
    public readonly float lerp;

    /// <summary>
    /// False for the -1 indices returned on empty input, or for a NaN fraction.
    /// </summary>
    public bool isValid => id1 != -1 && id2 != -1 && !float.IsNaN(lerp);

    public LineSegmentInfo(int id1, int id2, float lerp)
    {
        this.id1 = id1;
        this.id2 = id2;
        this.lerp = lerp;
    }

    public override string ToString()
    {
        return String.Format("id1={0} id2={1} lerp={2}", id1, id2, lerp);
    }
}
