// Stand-in for the Unity engine, written for this project: scenes as groups of root objects. The
// build settings are what the caller registers (RegisterScene: a build index, a name and the code
// that builds the scene's objects, as a scene file would hold them); scene 0 is loaded at start,
// holding the objects made before any load. Objects are made in the scene being built, else in
// the active scene. Loads and unloads are queued and done by the frame loop at the start of the
// next frames, one operation after another, each over two frames (progress 0.5, then done).
// Loading Single destroys every other scene's objects except those kept by DontDestroyOnLoad and
// makes the new scene the active one; Additive adds it. A build index with nothing registered
// loads as an empty scene.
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
        public bool isLoaded => SceneManager.loaded.Contains(this);
        public bool IsValid() => handleValue != 0;

        public GameObject[] GetRootGameObjects()
        {
            int h = handleValue;
            return World.gameObjects.Where(g => !g.transform.parent && g.inScene && !g.isDestroyed && g.sceneValue.handleValue == h).ToArray();
        }

        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            rootGameObjects.AddRange(GetRootGameObjects());
        }

        public static bool operator ==(Scene a, Scene b) => a.handleValue == b.handleValue;
        public static bool operator !=(Scene a, Scene b) => a.handleValue != b.handleValue;
        public override bool Equals(object other) => other is Scene s && s.handleValue == handleValue;
        public override int GetHashCode() => handleValue;
    }

    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public static class SceneManager
    {
        private static readonly Dictionary<int, (string name, Action build)> buildSettings = new Dictionary<int, (string, Action)>();
        private static readonly List<(AsyncOperation operation, Action done)> queue = new List<(AsyncOperation, Action)>();
        internal static readonly List<Scene> loaded = new List<Scene>();
        private static int lastHandle;
        private static Scene active, building;

        static SceneManager() => Reset();

        /// <summary>Adds a scene to the build settings: loading buildIndex makes a scene of that name and runs build in it.</summary>
        public static void RegisterScene(int buildIndex, string name, Action build) => buildSettings[buildIndex] = (name, build);

        public static int sceneCount => loaded.Count;
        public static int sceneCountInBuildSettings => buildSettings.Count == 0 ? 1 : Math.Max(buildSettings.Keys.Max() + 1, 1);

        internal static string NameOf(int buildIndex) => buildSettings.TryGetValue(buildIndex, out var entry) ? entry.name : buildIndex == 0 ? "Scene" : "Scene " + buildIndex;

        internal static Scene sceneForNewObjects => building.IsValid() ? building : active;

        public static Scene GetActiveScene() => active;
        public static Scene GetSceneAt(int index) => loaded[index];

        public static void MoveGameObjectToScene(GameObject go, Scene scene) => go.transform.root.gameObject.sceneValue = scene;

        public static void LoadScene(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
            => Enqueue(() => Load(sceneBuildIndex, mode));

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
            => Enqueue(() => Unload(loaded.FirstOrDefault(s => s.buildIndex == sceneBuildIndex)));

        public static AsyncOperation UnloadSceneAsync(Scene scene) => Enqueue(() => Unload(scene));

        private static AsyncOperation Enqueue(Action done)
        {
            var operation = new AsyncOperation();
            queue.Add((operation, done));
            return operation;
        }

        /// <summary>Called by the frame loop at the start of each frame.</summary>
        internal static void Step()
        {
            if (queue.Count == 0) return;
            var (operation, done) = queue[0];
            if (operation.progress < 0.5f)
            {
                operation.progress = 0.5f;
                return;
            }
            queue.RemoveAt(0);
            done();
            operation.Complete();
        }

        private static void Load(int buildIndex, LoadSceneMode mode)
        {
            buildSettings.TryGetValue(buildIndex, out var entry);
            var scene = new Scene { handleValue = ++lastHandle, name = NameOf(buildIndex), buildIndex = buildIndex };
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in World.gameObjects.ToArray())
                {
                    if (!go.transform.parent && go.inScene && !go.dontDestroyOnLoad) World.DestroyImmediate(go);
                }
                loaded.Clear();
                active = scene;
                Time.levelLoadTime = Time.time;
            }
            loaded.Add(scene);
            building = scene;
            try
            {
                entry.build?.Invoke();
            }
            finally
            {
                building = default;
            }
        }

        private static void Unload(Scene scene)
        {
            if (!loaded.Contains(scene)) return;
            foreach (var go in scene.GetRootGameObjects()) World.DestroyImmediate(go);
            loaded.Remove(scene);
            if (active == scene && loaded.Count > 0) active = loaded[0];
        }

        /// <summary>Forgets the build settings and the queue; scene 0 alone is loaded.</summary>
        internal static void Reset()
        {
            buildSettings.Clear();
            queue.Clear();
            loaded.Clear();
            lastHandle = 0;
            active = new Scene { handleValue = ++lastHandle, name = NameOf(0), buildIndex = 0 };
            building = default;
            loaded.Add(active);
        }
    }

    public static class SceneUtility
    {
        public static string GetScenePathByBuildIndex(int buildIndex) => buildIndex >= 0 && buildIndex < SceneManager.sceneCountInBuildSettings
            ? "Assets/Scenes/" + SceneManager.NameOf(buildIndex) + ".unity"
            : "";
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
