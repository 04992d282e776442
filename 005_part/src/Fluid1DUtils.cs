/*
 * Returns length per cell. With no cells the float division yields infinity, or NaN when length is
 * also 0.
 */
using UnityEngine;

public static class Fluid1DUtils
{
    public static float GetCellSize(Fluid1D fluid)
    {
        return fluid.length / fluid.cell.Length;
    }
}
