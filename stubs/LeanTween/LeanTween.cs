// Stand-in for the LeanTween asset, written for this project: tweens of a float value. A hidden
// GameObject carrying this behaviour is made on first use (and again once FrameLoop.Reset has
// destroyed it); its Update moves every tween on by the frame's delta time.
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static LeanTween runner;

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        if (!runner)
        {
            // Tweens left from before the runner was destroyed belong to objects that are gone.
            tweens.Clear();
            var go = new GameObject("~LeanTween") { hideFlags = HideFlags.HideAndDontSave };
            DontDestroyOnLoad(go);
            runner = go.AddComponent<LeanTween>();
        }
        var tween = new LTDescr(gameObject, from, to, time);
        tweens.Add(tween);
        return tween;
    }

    /// <summary>Removes every tween on the object without calling its completion.</summary>
    public static void cancel(GameObject gameObject)
    {
        tweens.RemoveAll(t => t.gameObject == gameObject);
    }

    void Update()
    {
        foreach (var tween in tweens.ToArray())
        {
            if (!tweens.Contains(tween))
                continue;
            if (!tween.gameObject)
            {
                tweens.Remove(tween);
                continue;
            }
            if (tween.Step())
            {
                tweens.Remove(tween);
                tween.Complete();
            }
        }
    }
}
