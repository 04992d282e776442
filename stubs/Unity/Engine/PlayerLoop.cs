// Stand-in for the Unity engine, written for this project: the player loop that FrameLoop walks
// each frame. Entries with an updateDelegate call it; the engine's own entries (the marker types
// below) run the engine's work for that phase.
using System;

namespace UnityEngine.Experimental.LowLevel
{
    public struct PlayerLoopSystem
    {
        public Type type;
        public PlayerLoopSystem[] subSystemList;
        public UpdateFunction updateDelegate;
        public IntPtr updateFunction;
        public IntPtr loopConditionFunction;

        public delegate void UpdateFunction();

        public override string ToString() => type?.Name ?? "";
    }

    public static class PlayerLoop
    {
        internal static PlayerLoopSystem? current;

        public static PlayerLoopSystem GetDefaultPlayerLoop()
        {
            PlayerLoopSystem Entry(Type type, params Type[] children) => new PlayerLoopSystem
            {
                type = type,
                subSystemList = Array.ConvertAll(children, c => new PlayerLoopSystem { type = c }),
            };

            // The default loop here holds only the seven phases and the few sub-entries listed
            // below; Unity's default loop lists many more engine systems inside each phase.
            return new PlayerLoopSystem
            {
                subSystemList = new[]
                {
                    Entry(typeof(Experimental.PlayerLoop.Initialization)),
                    Entry(typeof(Experimental.PlayerLoop.EarlyUpdate)),
                    Entry(typeof(Experimental.PlayerLoop.FixedUpdate),
                        typeof(Experimental.PlayerLoop.FixedUpdate.ScriptRunBehaviourFixedUpdate),
                        typeof(Experimental.PlayerLoop.FixedUpdate.Physics2DFixedUpdate)),
                    Entry(typeof(Experimental.PlayerLoop.PreUpdate)),
                    Entry(typeof(Experimental.PlayerLoop.Update),
                        typeof(Experimental.PlayerLoop.Update.ScriptRunBehaviourUpdate),
                        typeof(Experimental.PlayerLoop.Update.ScriptRunDelayedDynamicFrameRate)),
                    Entry(typeof(Experimental.PlayerLoop.PreLateUpdate),
                        typeof(Experimental.PlayerLoop.PreLateUpdate.ScriptRunBehaviourLateUpdate)),
                    Entry(typeof(Experimental.PlayerLoop.PostLateUpdate)),
                },
            };
        }

        public static PlayerLoopSystem GetCurrentPlayerLoop() => current ?? GetDefaultPlayerLoop();

        public static void SetPlayerLoop(PlayerLoopSystem loop) => current = loop;
    }
}

namespace UnityEngine.Experimental.PlayerLoop
{
    public struct Initialization { }
    public struct EarlyUpdate { }
    public struct PreUpdate { }

    public struct FixedUpdate
    {
        public struct ScriptRunBehaviourFixedUpdate { }
        public struct Physics2DFixedUpdate { }
    }

    public struct Update
    {
        public struct ScriptRunBehaviourUpdate { }
        public struct ScriptRunDelayedDynamicFrameRate { }
    }

    public struct PreLateUpdate
    {
        public struct ScriptRunBehaviourLateUpdate { }
    }

    public struct PostLateUpdate { }
}
