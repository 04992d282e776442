/// <summary>
/// Per-object record of whether the object lies outside its container rectangle, kept per side, per
/// axis and overall. Each entry holds this update's value and the previous one, so entry and exit
/// edges can be read.
/// </summary>
public class BoundsState : AutoSystemData<BoundsState>, IPoolReturnHandler
{
    internal WorldRectangle cachedWorldBounds;

    public WorldRectangle containerBounds;

    internal InOutState stateXMin;
    internal InOutState stateXMax;
    internal InOutState stateYMin;
    internal InOutState stateYMax;
    internal InOutState stateX;
    internal InOutState stateY;
    internal InOutState state;
    
    /// <summary>
    /// Clears every flag, lastIsOut included, so no hasLeft or hasEntered edge carries over.
    /// </summary>
    public void ResetForPooling()
    {
        state = default;
        stateX = default;
        stateY = default;
        stateXMin = default;
        stateXMax = default;
        stateYMin = default;
        stateYMax = default;
    }

    [System.Serializable]
    public struct InOutState
    {
        public bool isOut;
        public bool lastIsOut;

        public bool hasLeft => !lastIsOut && isOut;
        public bool hasEntered => lastIsOut && !isOut;

        public override string ToString()
        {
            return $"{nameof(isOut)}: {isOut}, {nameof(lastIsOut)}: {lastIsOut}, {nameof(hasLeft)}: {hasLeft}, {nameof(hasEntered)}: {hasEntered}";
        }
    }
}
