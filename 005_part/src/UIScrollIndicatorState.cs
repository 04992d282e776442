/// <summary>
/// Selection weight from 0 to 1, written by UIScrollIndicatorContainer.
/// </summary>
public class UIScrollIndicatorState : AutoSystemData<UIScrollIndicatorState> {
    internal float selectionLerp;
}
