/*
 * Each update sets the audio manager's minimum hearing distance to the distance from the first
 * listener to the edge of the view's larger side, plus soundMargin. The maximum distance adds
 * soundFadeDist on top of that.
 */
using UnityEngine;
public class SoundDistance : AutoSystemData<SoundDistance>
{
    internal float soundMargin;
    internal float soundFadeDist = 20f;
}
public class SoundDistanceUtils
{
    public static void UpdateSoundScaleNow(SoundDistance obj)
    {
        var viewPort = obj.GetComponent<CameraViewport>();
        var view = viewPort.viewRect.rectangle;
        var t = Mathf.Max(view.width, view.height) / 2f;
        var z = Mathf.Abs(FirstInstance<AudioSystemManager>.Object.listenerTransforms[0].position.z);
        // Example: a 16 by 9 view gives a half extent of 8. With a listener z of -6, the result is
        // 10 plus the margin.
        var listenerMargin = Mathf.Sqrt(t * t + z * z) + obj.soundMargin;
        FirstInstance<AudioSystemManager>.Object.minDistance = listenerMargin;
        FirstInstance<AudioSystemManager>.Object.maxDistance = listenerMargin + obj.soundFadeDist;
    }
}
public class UpdateSoundDistanceSystem : SimpleSystem<SoundDistance>
{
    protected override void OnUpdateInstance(SoundDistance obj)
    {
        SoundDistanceUtils.UpdateSoundScaleNow(obj);
    }
}
