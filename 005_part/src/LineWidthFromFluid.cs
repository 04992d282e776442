/*
 * Settings for line width from fluid pressure: a base width along the line plus extra width per
 * pressure above defaultPressure.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

public class LineWidthFromFluid : AutoSystemData<LineWidthFromFluid>
{
    [System.Serializable]
    public struct LineFluidWidthSettings
    {
        public FloatRange widthStartToEnd;
        public float defaultPressure;
        public float overPressurePerWidthUnit;
    }
    public LineFluidWidthSettings settings;
}
