/*
 * Turns the requests queued on a SaturatedSoundPlayer into played sounds. SortByDistanceSys stores
 * each request's squared 2D distance to the first camera and sorts the queue nearest first.
 * PlaySoundsSys then plays up to maxPlayCountPerFrame of them, shaping volume and pitch by how
 * busy the sound already is, and empties the queue.
 */
using System;
using Unity.Mathematics;
using UnityEngine;
using Random = UnityEngine.Random;

public partial class SaturatedSoundPlayer
{
    public class SortByDistanceSys : SimpleSystem<SaturatedSoundPlayer>
    {
        protected override void OnUpdateInstance(SaturatedSoundPlayer obj)
        {
            float2 referencePosition = (Vector2)FirstInstance<CameraGroup>.Object.firstCameraObject.transform.position;
            for (int i = 0; i < obj.requests.Count; i++)
            {
                float2 pos = (Vector2)obj.requests[i].owner.transform.position;
                // The request is copied out, updated and stored back, which keeps the new distance
                // even if the request is a value type.
                var req = obj.requests[i];
                req.sqrDist = math.lengthsq(pos - referencePosition);
                obj.requests[i] = req;
            }
            obj.requests.Sort((r1, r2) => r1.sqrDist.CompareTo(r2.sqrDist));
        }
    }

    public class PlaySoundsSys : SimpleSystem<SaturatedSoundPlayer>
    {
        protected override void OnUpdateInstance(SaturatedSoundPlayer obj)
        {
            // Saturation is the sound's current play count normalized within saturationRange,
            // counting 0 plays when no player instance exists; it blends each range from its
            // single setting toward its saturated setting.
            var numPlays = math.min(obj.requests.Count, obj.maxPlayCountPerFrame);
            var saturation = FloatRangeUtils.GetNormalizedInRange(obj.saturationRange, 
                obj.sound.playerInstance ? obj.sound.playerInstance.currentPlayCount : 0);
            for (int i = 0; i < numPlays; i++)
            {
                SaturatedSoundRequest request = obj.requests[i];
                // Spreads plays across one tick: the first starts at once, and each later one
                // starts at a random point between (i-1)/numPlays and i/numPlays of the tick; for
                // example, numPlays 4, i 2 and random 0.5 give 0.375 of a tick.
                float delay = Mathf.Max(0, i - Random.value) / numPlays * FirstInstance<FrameTickManager>.Object.tickDeltaTime;

                var volRange = FloatRangeUtils.Lerp(obj.volumeRangeSingle, obj.volumeRangeSaturated, saturation);
                var pitchRange = FloatRangeUtils.Lerp(obj.pitchRangeSingle, obj.pitchRangeSaturated, saturation);
                float volume = FloatRangeUtils.GetValue(volRange, Random.value);
                volume *= request.volumeMultiplier;
                float pitch = FloatRangeUtils.GetValue(pitchRange, Random.value);
                SoundInstanceUtils.Play(obj.sound, request.owner, request.owner.transform.position, 
                    volume, pitch, 
                    delay);
            }
            
            // All requests are cleared, including any beyond the per-frame cap, so unplayed
            // requests do not carry over to the next update.
            obj.requests.Clear();
        }
    }
}
