// Stand-in for the Unity engine, written for this project: Instantiate. A GameObject is copied
// with its children and components; the copied fields are the ones Unity serializes (public or
// [SerializeField], not [NonSerialized]), arrays, lists and [Serializable] classes copied deeply,
// and references into the copied hierarchy pointed at the copies (the engine's own components
// copy every field but their [NonSerialized] run-time state); serialization callback
// receivers hear OnBeforeSerialize on the original and OnAfterDeserialize on the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, (Vector3 position, Quaternion rotation)? placement)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject || original is Component)
            {
                var go = original as GameObject ?? ((Component)original).gameObject;
                var map = new Dictionary<object, object>();
                var copy = CloneTree(go, map);
                foreach (var pair in map)
                {
                    if (pair.Key is Component component && !(component is Transform)) CopyFields(component, (Component)pair.Value, map);
                }

                copy.name = go.name + "(Clone)";
                if (placement.HasValue)
                {
                    copy.transform.SetParent(parent, false);
                    copy.transform.SetPositionAndRotation(placement.Value.position, placement.Value.rotation);
                }
                else if (parent && worldPositionStays)
                {
                    copy.transform.SetPositionAndRotation(go.transform.position, go.transform.rotation);
                    copy.transform.SetParent(parent, true);
                }
                else if (parent)
                {
                    copy.transform.SetParent(parent, false);
                }
                else
                {
                    copy.transform.SetPositionAndRotation(go.transform.position, go.transform.rotation);
                    copy.transform.localScale = go.transform.lossyScale;
                }

                Activate(copy, go);
                return (Object)map[original];
            }

            var clone = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, clone, new Dictionary<object, object>());
            clone.name = original.name + "(Clone)";
            return clone;
        }

        /// <summary>Builds the copies, inactive and without messages, so fields are set before Awake.</summary>
        private static GameObject CloneTree(GameObject go, Dictionary<object, object> map)
        {
            var copy = new GameObject(go.name, true) { layer = go.layer, tag = go.tag, isStatic = go.isStatic };
            copy.activeSelfValue = false;
            map[go] = copy;
            foreach (var component in go.components)
            {
                if (component is Transform) continue;
                var c = copy.AddComponentRaw(component.GetType());
                if (component is Behaviour b) ((Behaviour)c).enabledValueRaw = b.enabled;
                map[component] = c;
            }
            if (!(copy.transform.GetType() == go.transform.GetType()))
            {
                copy.AddComponentRaw(go.transform.GetType());
            }
            map[go.transform] = copy.transform;
            copy.transform.localPosition = go.transform.localPosition;
            copy.transform.localRotation = go.transform.localRotation;
            copy.transform.localScale = go.transform.localScale;
            if (go.transform is RectTransform from && copy.transform is RectTransform to)
            {
                to.anchorMin = from.anchorMin;
                to.anchorMax = from.anchorMax;
                to.sizeDelta = from.sizeDelta;
                to.pivot = from.pivot;
            }
            foreach (var child in go.transform.children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static void Activate(GameObject copy, GameObject original)
        {
            foreach (var child in copy.transform.children)
            {
                var originalChild = original.transform.children[copy.transform.children.IndexOf(child)];
                child.gameObject.activeSelfValue = originalChild.gameObject.activeSelf;
            }
            foreach (var c in copy.components)
            {
                if (c is MonoBehaviour behaviour) World.behaviours.Add(behaviour);
            }
            foreach (var child in copy.transform.children) RegisterBehaviours(child.gameObject);
            copy.SetActive(original.activeSelf);
        }

        private static void RegisterBehaviours(GameObject go)
        {
            foreach (var c in go.components)
            {
                if (c is MonoBehaviour behaviour) World.behaviours.Add(behaviour);
            }
            for (int i = 0; i < go.transform.children.Count; i++)
            {
                RegisterBehaviours(go.transform.children[i].gameObject);
            }
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            (from as ISerializationCallbackReceiver)?.OnBeforeSerialize();
            bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
            for (var type = from.GetType(); type != null && type != typeof(Object) && type != typeof(Component)
                 && type != typeof(Behaviour) && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute), false) || !engineType && !IsSerialized(field)) continue;
                    field.SetValue(to, CopyValue(field.GetValue(from), map));
                }
            }
            (to as ISerializationCallbackReceiver)?.OnAfterDeserialize();
        }

        private static bool IsSerialized(FieldInfo field)
        {
            return !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false)
                && (field.IsPublic || field.IsDefined(typeof(SerializeField), false))
                && !typeof(Delegate).IsAssignableFrom(field.FieldType);
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object obj:
                    return map.TryGetValue(obj, out var mapped) ? mapped : obj;
                case string _:
                    return value;
                case Array array:
                {
                    var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                    return copy;
                }
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                {
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(CopyValue(item, map));
                    return copy;
                }
                default:
                {
                    var type = value.GetType();
                    if (type.IsValueType || !type.IsDefined(typeof(SerializableAttribute), false) || typeof(Delegate).IsAssignableFrom(type)) return value;
                    var copy = Activator.CreateInstance(type, true);
                    CopyFields(value, copy, map);
                    return copy;
                }
            }
        }
    }
}
