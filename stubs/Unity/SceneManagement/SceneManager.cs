// Stand-in for the Unity engine, written for this project: scenes as groups of root objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int handleValue;

        public int handle => handleValue;
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded => IsValid();
        public bool IsValid() => handleValue != 0;

        public GameObject[] GetRootGameObjects()
        {
            int h = handleValue;
            return World.gameObjects.Where(g => !g.transform.parent && g.inScene && g.sceneValue.handleValue == h).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) => a.handleValue == b.handleValue;
        public static bool operator !=(Scene a, Scene b) => a.handleValue != b.handleValue;
        public override bool Equals(object other) => other is Scene s && s.handleValue == handleValue;
        public override int GetHashCode() => handleValue;
    }

    public static class SceneManager
    {
        private static Scene active = new Scene { handleValue = 1, name = "Scene", buildIndex = 0 };

        public static Scene GetActiveScene() => active;
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            progress = 1f;
            isDone = true;
            completed?.Invoke(this);
        }
    }
}
