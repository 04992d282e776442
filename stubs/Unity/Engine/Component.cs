// Stand-in for the Unity engine, written for this project: components, behaviours and scripts.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectValue;

        public GameObject gameObject => gameObjectValue;
        public Transform transform => gameObjectValue.transform;

        public override string name
        {
            get => gameObjectValue.name;
            set => gameObjectValue.name = value;
        }

        public string tag
        {
            get => gameObjectValue.tag;
            set => gameObjectValue.tag = value;
        }

        public bool CompareTag(string tag) => gameObjectValue.CompareTag(tag);
        public T GetComponent<T>() => gameObjectValue.GetComponent<T>();
        public Component GetComponent(Type type) => gameObjectValue.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => gameObjectValue.TryGetComponent(out component);
        public T[] GetComponents<T>() => gameObjectValue.GetComponents<T>();
        public void GetComponents<T>(List<T> results) => gameObjectValue.GetComponents(results);
        public Component[] GetComponents(Type type) => gameObjectValue.GetComponents(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObjectValue.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObjectValue.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(List<T> results) => gameObjectValue.GetComponentsInChildren(results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => gameObjectValue.GetComponentsInChildren(includeInactive, results);
        public T GetComponentInParent<T>() => gameObjectValue.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => gameObjectValue.GetComponentsInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        private bool enabledValue = true;

        internal bool enabledValueRaw
        {
            set => enabledValue = value;
        }

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                World.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => enabledValue && gameObjectValue != null && gameObjectValue.activeInHierarchy && !isDestroyed;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal bool awoken, started, enableSent;

        public bool useGUILayout { get; set; } = true;

        /// <summary>
        /// A coroutine starts here even when the GameObject is inactive; Unity logs an error and
        /// does not start it then.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);

        /// <summary>
        /// A method name that does not exist makes the reflection call fail with an exception here;
        /// Unity logs an error instead.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            var method = GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            return StartCoroutine((IEnumerator)method.Invoke(this, null));
        }

        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, c => c == routine);
        public void StopCoroutine(IEnumerator routine) => Coroutines.Stop(this, c => c.routine == routine);
        public void StopAllCoroutines() => Coroutines.Stop(this, c => true);

        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var obj = (ScriptableObject)Activator.CreateInstance(type, true);
            World.SendMessage(obj, "Awake");
            World.SendMessage(obj, "OnEnable");
            return obj;
        }
    }
}
