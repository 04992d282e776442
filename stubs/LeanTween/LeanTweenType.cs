// Stand-in for the LeanTween asset, written for this project: the ease curves a tween can take;
// linear is a tween's own until setEase picks another.
public enum LeanTweenType
{
    linear,
    easeInOutCubic,
}
