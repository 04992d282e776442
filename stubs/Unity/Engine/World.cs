// Stand-in for the Unity engine, written for this project: the engine's record of live objects,
// the script messages it sends, and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        private static readonly List<(Object obj, float time)> pendingDestroy = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();

        internal static void Register(GameObject go) => gameObjects.Add(go);

        internal static int RootIndex(GameObject go) => gameObjects.Where(g => !g.transform.parent).ToList().IndexOf(go);

        internal static IEnumerable<Object> Find(Type type, bool includeInactive)
        {
            foreach (var go in gameObjects.ToArray())
            {
                if (go.isDestroyed || !go.inScene || !includeInactive && !go.activeInHierarchy) continue;
                if (type == typeof(GameObject)) yield return go;
                foreach (var c in go.components.ToArray())
                {
                    if (type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        internal static MethodInfo FindMessage(Type type, string message)
        {
            if (messageCache.TryGetValue((type, message), out var method)) return method;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null) break;
            }
            return messageCache[(type, message)] = method;
        }

        /// <summary>Calls the script's method of that name, if it has one; an IEnumerator result runs as a coroutine.</summary>
        internal static void SendMessage(Object target, string message)
        {
            var method = FindMessage(target.GetType(), message);
            if (method == null) return;
            object result;
            try
            {
                result = method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                // The script's exception is rethrown with its own stack trace and leaves the
                // caller, so the rest of a SendToAll pass is skipped; Unity logs such an exception
                // and goes on with the other scripts.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            // Any message whose method returns an IEnumerator starts here as a coroutine; Unity
            // does this for Start but not for Awake or Update.
            if (result is IEnumerator routine && target is MonoBehaviour behaviour) behaviour.StartCoroutine(routine);
        }

        /// <summary>Calls the script's one-argument method of that name, if it has one.</summary>
        internal static void SendMessage(MonoBehaviour target, string message, object argument)
        {
            for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { argument.GetType() }, null);
                if (method == null) continue;
                try
                {
                    method.Invoke(target, new[] { argument });
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return;
            }
        }

        internal static void ComponentAdded(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                behaviours.Add(behaviour);
                if (component.gameObject.activeInHierarchy) Activate(behaviour);
            }
        }

        private static void Activate(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                SendMessage(behaviour, "Awake");
            }
            if (behaviour.enabled && !behaviour.isDestroyed && !behaviour.enableSent && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.enableSent = true;
                SendMessage(behaviour, "OnEnable");
                if (!behaviour.started && !pendingStart.Contains(behaviour)) pendingStart.Add(behaviour);
            }
        }

        private static void Deactivate(MonoBehaviour behaviour)
        {
            if (!behaviour.enableSent) return;
            behaviour.enableSent = false;
            SendMessage(behaviour, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour script) || !behaviour.gameObject.activeInHierarchy || !script.awoken) return;
            if (behaviour.enabled) Activate(script);
            else Deactivate(script);
        }

        /// <summary>Sends the messages of a GameObject (and its children) whose active state in the hierarchy changed.</summary>
        internal static void HierarchyActiveChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (isActive == wasActive) return;
            if (isActive) ActivateTree(go);
            else DeactivateTree(go);
        }

        private static void ActivateTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            // Each particle system on the object is played when the object becomes active in this
            // stub; Unity plays one then only if its playOnAwake is set.
            foreach (var component in go.components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.isDestroyed) Activate(behaviour);
                else if (component is ParticleSystem particles) particles.Play();
            }
            foreach (var child in go.transform.children.ToArray()) ActivateTree(child.gameObject);
        }

        private static void DeactivateTree(GameObject go, bool root = true)
        {
            if (!root && !go.activeSelf) return;
            foreach (var component in go.components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.isDestroyed)
                {
                    Deactivate(behaviour);
                    Coroutines.Stop(behaviour, c => true);
                }
                else if (component is ParticleSystem particles) particles.Stop();
            }
            foreach (var child in go.transform.children.ToArray()) DeactivateTree(child.gameObject, false);
        }

        internal static void RunPendingStarts()
        {
            while (pendingStart.Count > 0)
            {
                var batch = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (var behaviour in batch)
                {
                    if (behaviour.isDestroyed || behaviour.started) continue;
                    if (!behaviour.isActiveAndEnabled)
                    {
                        continue;
                    }
                    behaviour.started = true;
                    SendMessage(behaviour, "Start");
                }
            }
        }

        /// <summary>Calls the message on every started, enabled script that has it, in creation order.</summary>
        internal static void SendToAll(string message)
        {
            // Scripts are called in creation order here; Unity follows its script execution order
            // settings and otherwise promises no order.
            foreach (var behaviour in behaviours.ToArray())
            {
                if (behaviour.started && behaviour.isActiveAndEnabled && FindMessage(behaviour.GetType(), message) != null)
                {
                    SendMessage(behaviour, message);
                }
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj) pendingDestroy.Add((obj, Time.time + delay));
        }

        internal static void DestroyPending()
        {
            var due = pendingDestroy.Where(p => p.time <= Time.time).ToList();
            pendingDestroy.RemoveAll(p => p.time <= Time.time);
            foreach (var (obj, _) in due) DestroyImmediate(obj);
        }

        internal static void DestroyImmediate(Object obj)
        {
            if (!obj) return;
            switch (obj)
            {
                case GameObject go:
                    bool wasActive = go.activeInHierarchy;
                    if (wasActive) DeactivateTree(go);
                    DestroyTree(go);
                    go.transform.parent?.children.Remove(go.transform);
                    break;
                // A Transform is destroyed like any other component in this stub; Unity refuses to
                // destroy a Transform and asks for its GameObject to be destroyed instead.
                case Component component:
                    if (component is MonoBehaviour behaviour)
                    {
                        Deactivate(behaviour);
                        Coroutines.Stop(behaviour, c => true);
                        if (behaviour.awoken) SendMessage(behaviour, "OnDestroy");
                        behaviours.Remove(behaviour);
                    }
                    component.gameObject.components.Remove(component);
                    component.isDestroyed = true;
                    break;
                default:
                    SendMessage(obj, "OnDisable");
                    SendMessage(obj, "OnDestroy");
                    obj.isDestroyed = true;
                    break;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (var component in go.components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                {
                    if (behaviour.awoken) SendMessage(behaviour, "OnDestroy");
                    behaviours.Remove(behaviour);
                }
                component.isDestroyed = true;
            }
            go.isDestroyed = true;
            gameObjects.Remove(go);
        }

        /// <summary>Destroys every object and forgets pending work: the engine as it is at start-up.</summary>
        internal static void Clear()
        {
            foreach (var go in gameObjects.Where(g => !g.transform.parent).ToArray()) DestroyImmediate(go);
            gameObjects.Clear();
            behaviours.Clear();
            pendingStart.Clear();
            pendingDestroy.Clear();
        }
    }
}
