/*
 * Schedules a wave of events over target objects. CreateWave gathers targets from a
 * WaveObjectList, or else from the target's direct children. It asks GetDelays for per-target
 * delays built from whichever delay components the WaveComponent carries. It then appends
 * time-sorted WaveData entries, each ranked within the wave, to actionWaveData, and the Wave_
 * systems act on each entry once its time passes. The static scratch lists are shared and emptied
 * at the end, so calls must not overlap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class WaveUtils {
    /// <summary>
    /// Scratch lists shared by every call; each starts empty and is cleared when CreateWave
    /// finishes.
    /// </summary>
    private static List<GameObject> targetObjects = new List<GameObject>();
    private static List<float> delays = new List<float>();
    private static List<WaveData> tempWaveData = new List<WaveData>();

    /// <summary>
    /// Orders entries by scheduled time, earliest first.
    /// </summary>
    private static readonly Comparison<WaveData> timeComparison = delegate(WaveData data1, WaveData data2) {
        return data1.time.CompareTo(data2.time);
    };

    public static void CreateWave(WaveComponent wave, GameObject targetObject, Vector2 sourcePos, float sourceAngle = 0.0f) {
        var waveObjectList = targetObject.GetComponent<WaveObjectList>();
        if (waveObjectList) {
            for (int i = 0; i < waveObjectList.targetObjects.Count; i++) {
                targetObjects.Add(waveObjectList.targetObjects[i]);
            }
        } else {
            int count = targetObject.transform.childCount;
            for (int i = 0; i < count; i++) {
                targetObjects.Add(targetObject.transform.GetChild(i).gameObject);
            }
        }

        // Sized to match the targets, because GetDelays writes by index instead of adding.
        delays.Resize(targetObjects.Count);
        GetDelays(wave, targetObjects, delays, sourcePos, sourceAngle);

        for (int i = 0; i < targetObjects.Count; i++) {
            // The -1 values are placeholders until the entries are sorted and ranked.
            WaveData waveData = new WaveData {
                targetObject = targetObjects[i],
                time = Time.time + delays[i],
                idInWave = -1,
                totalCountInWave = -1,
                sourcePosition = sourcePos,
                sourceAngle = sourceAngle
            };
            tempWaveData.Add(waveData);
        }

        // List.Sort is not stable, so targets with equal times may end up in either order.
        tempWaveData.Sort(timeComparison);

        // After sorting, idInWave is the rank by start time, 0 for the earliest, and every entry
        // gets the wave's size.
        for (int i = 0; i < tempWaveData.Count; i++) {
            WaveData waveData = tempWaveData[i];
            waveData.idInWave = i;
            waveData.totalCountInWave = tempWaveData.Count;
            tempWaveData[i] = waveData;
        }

        // Appends after any entries still pending from earlier waves; the whole list is not
        // re-sorted.
        wave.actionWaveData.AddRangeNonAlloc(tempWaveData);

        tempWaveData.Clear();
        targetObjects.Clear();
        delays.Clear();
    }

    /// <summary>
    /// Each present component overwrites the delays in turn, so with several present, the last of
    /// from-point, chain reaction and linear wins. Randomize then adds jitter, and the inverter
    /// flips the result.
    /// </summary>
    private static void GetDelays(WaveComponent wave, List<GameObject> targetObjects, List<float> delays, Vector2 sourcePos, float sourceAngle) {
        // Direction from sourceAngle, used only by the linear delay.
        var direction = (Vector2) mathutils.angleToVector(sourceAngle);
        var distanceAroundSource = wave.GetComponent<WaveDelayImmediateInteractionDistance>();
        // Zero when the component is absent, so distances are used unchanged.
        float interactionDistance = distanceAroundSource ? distanceAroundSource.distance : 0.0f;

        var waveDelayFromPoint = wave.GetComponent<WaveDelayFromPoint>();
        if (waveDelayFromPoint) {
            for (int i = 0; i < targetObjects.Count; i++) {
                var targetPos = (Vector2) targetObjects[i].transform.position;
                var distance = Vector3.Distance(targetPos, sourcePos);
                // Example: distance 12, interaction distance 2 and speed 50 give (12 − 2) / 50 =
                // 0.2 s; targets within 2 units get 0.
                var delay = Mathf.Max(0f, distance - interactionDistance) / waveDelayFromPoint.speed;

                delays[i] = delay;
            }
        }

        var waveDelayChainReaction = wave.GetComponent<WaveDelayChainReaction>();
        if (waveDelayChainReaction) {
            // Uses the world origin as centre. farRightPoint is the source mirrored through it, so
            // distRightHalfCircle is twice the source's distance from the origin.
            Vector2 center = Vector2.zero;

            Vector2 farRightPoint = center - sourcePos;

            float distLeftHalfCircle = Vector2.Distance(center, sourcePos);
            float distRightHalfCircle = Vector2.Distance(farRightPoint, sourcePos);

            for (int i = 0; i < targetObjects.Count; i++) {
                Vector3 targetPos = targetObjects[i].transform.position;

                float fullDistance = Vector2.Distance(targetPos, sourcePos);
                float deltaX = Mathf.Abs(targetPos.x - sourcePos.x);
                float centerDistance = Vector2.Distance(targetPos, (center - sourcePos));

                // t is the target's x measured in units of the source's distance from the origin.
                // Its square root blends the delay from the horizontal gap toward the far branch,
                // and Mathf.Lerp clamps blends beyond 1.
                float t = (targetPos.x - center.x) / distLeftHalfCircle;

                float delayLeftHalfCircle;
                float delayRightHalfCircle;
                float positionInCircleHalfT;

                // Right of the origin, the far branch is the straight-line distance. Left of it,
                // the far branch is distRightHalfCircle minus the distance to the mirrored point.
                if (t > 0f) {
                    positionInCircleHalfT = t;
                    delayLeftHalfCircle = deltaX;
                    delayRightHalfCircle = fullDistance;
                } else {
                    positionInCircleHalfT = -t;
                    delayLeftHalfCircle = deltaX;
                    delayRightHalfCircle = distRightHalfCircle - centerDistance;
                }

                positionInCircleHalfT = Mathf.Sqrt(positionInCircleHalfT);
                // Example: source (−4, 0), speed 10. A target at (0, 3) has t 0 and gets 4 / 10 =
                // 0.4 s; one at (2, 0) has t 0.5, both branches are 6, so it gets 0.6 s.
                float delay = Mathf.Lerp(delayLeftHalfCircle, delayRightHalfCircle, positionInCircleHalfT) / waveDelayChainReaction.speed;
                delays[i] = delay;
            }
        }

        var linear = wave.GetComponent<WaveDelayLinear>();
        if (linear) {
            for (int i = 0; i < targetObjects.Count; i++) {
                // Projects onto the direction with a dot product; targets behind the source or
                // within the interaction distance get 0. A projection of 7 with distance 2 and
                // speed 10 gives 0.5 s.
                Vector2 sourceToTarget = (Vector2) targetObjects[i].transform.position - sourcePos;
                float distanceAlongAxis = Vector2.Dot(sourceToTarget, direction);
                float effectiveDistance = Mathf.Max(0.0f, distanceAlongAxis - interactionDistance);
                delays[i] = effectiveDistance / linear.speed;
            }
        }

        var randomize = wave.GetComponent<WaveDelayRandomize>();
        if (randomize) {
            // Adds between 0 and randomDelay to whatever delays were computed above, including
            // zero ones.
            for (int i = 0; i < delays.Count; i++) {
                delays[i] += UnityEngine.Random.Range(0f, randomize.randomDelay);
            }
        }

        var inverter = wave.GetComponent<WaveDelayInverter>();
        // Only an enabled inverter counts. Subtracting from the largest delay reverses the order:
        // 0, 0.2, 0.5 become 0.5, 0.3, 0, so the wave still starts at once.
        if (inverter != null && inverter.enabled) {
            float maxDelay = 0f;
            for (int i = 0; i < delays.Count; i++) {
                maxDelay = Mathf.Max(delays[i], maxDelay);
            }
            for (int i = 0; i < delays.Count; i++) {
                delays[i] = maxDelay - delays[i];
            }
        }
    }
}
