/*
 * Overrides the per-instance hook for FrameTickManager with an empty body.
 */
using Debug = UnityEngine.Debug;

public class FrameTickProfileSystem : SimpleSystem<FrameTickManager>
{
    protected override void OnUpdateInstance(FrameTickManager frameTickManager)
    {
    }
}
