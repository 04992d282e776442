// Stand-in for the Unity engine, written for this project: coroutines, stepped once per frame
// after Update, and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object waitingOn;
        internal float wakeTime;
        internal bool finished;
        internal int steppedFrame = -1;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// IsWaiting and Step give this type no case of its own, so a coroutine yielding it resumes
    /// with the ordinary ones after Update on the next frame; Unity resumes it after the next fixed
    /// step.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine, owner = owner };
            coroutine.stack.Push(routine);
            owner.coroutines.Add(coroutine);
            running.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var coroutine in owner.coroutines.ToArray())
            {
                if (!match(coroutine)) continue;
                coroutine.finished = true;
                owner.coroutines.Remove(coroutine);
                running.Remove(coroutine);
            }
        }

        /// <summary>Resumes every coroutine whose wait is over; the ones waiting for the frame's end only when endOfFrame is set.</summary>
        internal static void StepAll(bool endOfFrame)
        {
            foreach (var coroutine in running.ToArray())
            {
                if (coroutine.finished || (coroutine.waitingOn is WaitForEndOfFrame) != endOfFrame) continue;
                // One that started or moved on earlier in this frame waits for the next, as in Unity.
                if (!endOfFrame && coroutine.steppedFrame == Time.frameCount) continue;
                if (IsWaiting(coroutine)) continue;
                Step(coroutine);
            }
        }

        private static bool IsWaiting(Coroutine coroutine)
        {
            switch (coroutine.waitingOn)
            {
                case WaitForSeconds _: return Time.time < coroutine.wakeTime;
                case WaitForSecondsRealtime _: return Time.realtimeSinceStartup < coroutine.wakeTime;
                case Coroutine other: return !other.finished;
                case AsyncOperation operation: return !operation.isDone;
                default: return false;
            }
        }

        private static void Step(Coroutine coroutine)
        {
            coroutine.steppedFrame = Time.frameCount;
            while (!coroutine.finished)
            {
                var top = coroutine.stack.Peek();
                // An exception thrown by the routine goes out of Step to its caller here; Unity
                // logs it and ends only that coroutine.
                if (!top.MoveNext())
                {
                    coroutine.stack.Pop();
                    if (coroutine.stack.Count == 0) Finish(coroutine);
                    continue;
                }

                var current = top.Current;
                coroutine.waitingOn = current;
                switch (current)
                {
                    case IEnumerator nested:
                        coroutine.waitingOn = null;
                        coroutine.stack.Push(nested);
                        continue;
                    case WaitForSeconds wait:
                        coroutine.wakeTime = Time.time + wait.seconds;
                        break;
                    case WaitForSecondsRealtime wait:
                        coroutine.wakeTime = Time.realtimeSinceStartup + wait.seconds;
                        break;
                }
                return;
            }
        }

        private static void Finish(Coroutine coroutine)
        {
            coroutine.finished = true;
            coroutine.owner.coroutines.Remove(coroutine);
            running.Remove(coroutine);
        }

        internal static void Clear() => running.Clear();
    }
}
