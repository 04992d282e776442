// Stand-in for the Unity engine, written for this project: the frame loop that plays the game.
// Each frame advances Time, does the queued scene loads, runs the installed player loop (fixed
// steps at Time.fixedDeltaTime under FixedUpdate, then Update, coroutines, LateUpdate), renders
// the cameras (their callbacks), then the end-of-frame coroutines and destroys. The example and
// the tests call it; Unity itself would.
using UnityEngine.Experimental.LowLevel;
using UnityEngine.SceneManagement;
using Loop = UnityEngine.Experimental.PlayerLoop;

namespace UnityEngine
{
    public static class FrameLoop
    {
        /// <summary>Real seconds per frame.</summary>
        public static float frameTime = 1f / 60f;

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        /// <summary>Plays frames until the game time has advanced by at least the given seconds.</summary>
        public static void Seconds(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end) Frame();
        }

        public static void Frame()
        {
            float unscaled = Time.captureFramerate > 0 ? 1f / Time.captureFramerate : frameTime;
            Time.unscaledFrameDeltaTime = unscaled;
            Time.frameDeltaTime = unscaled * Time.timeScale;
            Time.unscaledTime += unscaled;
            Time.realtimeSinceStartup += unscaled;
            Time.time += Time.frameDeltaTime;
            Time.frameCount++;

            SceneManager.Step();
            Run(PlayerLoop.GetCurrentPlayerLoop());
            Camera.RenderAll();

            Coroutines.StepAll(true);
            World.DestroyPending();
            Input.EndFrame();
        }

        private static void Run(PlayerLoopSystem system)
        {
            if (system.type == typeof(Loop.FixedUpdate))
            {
                while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
                {
                    Time.fixedTime += Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    try
                    {
                        RunChildren(system);
                    }
                    finally
                    {
                        Time.inFixedStep = false;
                    }
                }
                return;
            }

            system.updateDelegate?.Invoke();
            if (system.type == typeof(Loop.FixedUpdate.ScriptRunBehaviourFixedUpdate))
            {
                World.RunPendingStarts();
                World.SendToAll("FixedUpdate");
            }
            else if (system.type == typeof(Loop.FixedUpdate.Physics2DFixedUpdate))
            {
                if (Physics2D.autoSimulation) Physics2D.Simulate(Time.fixedDeltaTime);
            }
            else if (system.type == typeof(Loop.Update.ScriptRunBehaviourUpdate))
            {
                World.RunPendingStarts();
                World.SendToAll("Update");
            }
            else if (system.type == typeof(Loop.Update.ScriptRunDelayedDynamicFrameRate))
            {
                Coroutines.StepAll(false);
            }
            else if (system.type == typeof(Loop.PreLateUpdate.ScriptRunBehaviourLateUpdate))
            {
                World.SendToAll("LateUpdate");
            }
            RunChildren(system);
        }

        private static void RunChildren(PlayerLoopSystem system)
        {
            if (system.subSystemList == null) return;
            foreach (var child in system.subSystemList) Run(child);
        }

        /// <summary>Tells every active, enabled script that the application gained or lost focus (OnApplicationFocus).</summary>
        public static void ApplicationFocus(bool hasFocus) => SendToScripts("OnApplicationFocus", hasFocus);

        /// <summary>Tells every active, enabled script that the application was paused or resumed (OnApplicationPause).</summary>
        public static void ApplicationPause(bool pauseStatus) => SendToScripts("OnApplicationPause", pauseStatus);

        private static void SendToScripts(string message, object argument)
        {
            foreach (var behaviour in World.behaviours.ToArray())
            {
                if (behaviour.isActiveAndEnabled) World.SendMessage(behaviour, message, argument);
            }
        }

        /// <summary>Destroys every object and puts time, input, the player loop and physics back as at start-up.</summary>
        public static void Reset()
        {
            World.Clear();
            Coroutines.Clear();
            frameTime = 1f / 60f;
            PlayerLoop.current = null;
            Time.Reset();
            Application.Reset();
            Input.Reset();
            Physics2D.Reset();
            Screen.Reset();
            SceneManager.Reset();
            Resources.Reset();
            Analytics.Analytics.Reset();
            Analytics.AnalyticsEvent.sent.Clear();
            Cursor.Reset();
            QualitySettings.Reset();
            Camera.Reset();
            Debug.messages.Clear();
        }

        /// <summary>
        /// Takes a GameObject out of the scene, as a prefab asset is: it gets no messages and is
        /// not found, and Instantiate makes live copies of it.
        /// </summary>
        public static GameObject MakePrefab(GameObject go)
        {
            bool wasActive = go.activeInHierarchy;
            go.inScene = false;
            World.HierarchyActiveChanged(go, wasActive);
            return go;
        }
    }
}
