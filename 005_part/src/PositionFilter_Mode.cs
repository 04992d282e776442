/*
 * Holds a keep-or-discard choice for points outside a filter area, defaulting to DiscardOutside.
 */
using JetBrains.Annotations;

public class PositionFilter_Mode : AutoSystemData<PositionFilter_Mode>
{
    public enum Mode
    {
        KeepOutside = 0,
        DiscardOutside = 1
    }

    public Mode mode = Mode.DiscardOutside;
}
