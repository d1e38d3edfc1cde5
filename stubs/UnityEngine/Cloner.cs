// Stand-in for the Unity engine (UnityEngine): Instantiate's deep copy of a GameObject hierarchy.
// Copies what Unity serializes: public fields and [SerializeField] fields (base classes too), arrays, List<T>,
// [Serializable] plain classes and UnityEvents. References into the copied hierarchy are remapped to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Declared =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Returned by CopyValue for a field Unity would not serialize: the copy keeps its own value.
        private static readonly object Skip = new object();

        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");

            GameObject source = original as GameObject ?? ((Component)original).gameObject;

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<(Component from, Component to)> pairs = new List<(Component, Component)>();
            GameObject copy;

            Engine.BeginDefer();
            try
            {
                copy = CopyTree(source, map, pairs);
                copy.name = source.name + "(Clone)";
                foreach ((Component from, Component to) in pairs) CopyFields(from, to, from.GetType(), typeof(Component), map);
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            finally
            {
                Engine.EndDefer();
            }

            Engine.SyncTree(copy); // Awake and OnEnable now, if the copy is active
            return original is Component component ? (Object)map[component] : copy;
        }

        // Makes the objects, transforms and (empty) components; fields are copied afterwards.
        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfValue = source.activeSelfValue;
            map[source] = copy;

            Transform from = source.transform;
            Transform to = from is RectTransform ? copy.EnsureRectTransform() : copy.transform;
            to.localPositionValue = from.localPositionValue;
            to.localRotationValue = from.localRotationValue;
            to.localScaleValue = from.localScaleValue;
            if (from is RectTransform fromRect) ((RectTransform)to).sizeDeltaValue = fromRect.sizeDeltaValue;
            map[from] = to;

            foreach (Component component in source.components)
            {
                if (component is Transform || component.destroyed) continue;
                Component made = (Component)Activator.CreateInstance(component.GetType(), nonPublic: true);
                copy.AttachComponent(made);
                map[component] = made;
                pairs.Add((component, made));
            }

            foreach (Transform child in from.children)
            {
                if (child.destroyed) continue;
                GameObject childCopy = CopyTree(child.gameObjectRef, map, pairs);
                childCopy.transform.parentRef = to;
                to.children.Add(childCopy.transform);
            }
            return copy;
        }

        // Copies the serialized fields declared on 'type' and its bases, down to (not including) 'stopAt'.
        private static void CopyFields(object from, object to, Type type, Type stopAt, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(Declared))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true)) continue;
                    object value = CopyValue(field.GetValue(from), field.FieldType, map);
                    if (!ReferenceEquals(value, Skip)) field.SetValue(to, value);
                }
            }
        }

        private static object CopyValue(object value, Type declared, Dictionary<Object, Object> map)
        {
            if (typeof(Object).IsAssignableFrom(declared))
            {
                if (value is Object obj && map.TryGetValue(obj, out Object mapped)) return mapped;
                return value;
            }
            // Any value-type field is copied whole here, even a custom struct without
            // [Serializable], which Unity would not copy into the clone; any references such a
            // struct holds then point at the same objects as the original's.
            if (declared.IsValueType || declared == typeof(string)) return value;
            if (!IsSerializable(declared)) return Skip;
            if (value == null) return null;

            if (declared.IsArray)
            {
                Type element = declared.GetElementType();
                Array source = (Array)value;
                Array copy = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++) copy.SetValue(CopyValue(source.GetValue(i), element, map), i);
                return copy;
            }
            if (declared.IsGenericType && declared.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = declared.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(declared);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, element, map));
                return copy;
            }
            if (value is UnityEventBase unityEvent)
            {
                // Unlike Unity, which keeps persistent listeners pointing at targets outside the
                // copied hierarchy and copies no listener added at run time, this stub decides
                // only by where the delegate's target lives.
                UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(value.GetType(), nonPublic: true);
                foreach (Delegate listener in unityEvent.listeners)
                {
                    // Listeners on a component inside the hierarchy follow it to the copy; the rest are dropped.
                    if (listener.Target is Object target && map.TryGetValue(target, out Object newTarget))
                        copy.listeners.Add(Delegate.CreateDelegate(listener.GetType(), newTarget, listener.Method));
                }
                return copy;
            }

            Type runtimeType = value.GetType();
            object made = runtimeType.GetConstructor(Declared, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(runtimeType, nonPublic: true)
                : RuntimeHelpers.GetUninitializedObject(runtimeType);
            CopyFields(value, made, runtimeType, typeof(object), map);
            return made;
        }

        // The reference types Unity serializes besides engine objects and strings.
        private static bool IsSerializable(Type type)
        {
            if (type.IsArray) return type.GetArrayRank() == 1 && IsElementSerializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return IsElementSerializable(type.GetGenericArguments()[0]);
            if (typeof(UnityEventBase).IsAssignableFrom(type)) return true;
            // Any generic class is skipped here, even a [Serializable] one, unlike recent Unity
            // releases, which serialize fields of a closed generic [Serializable] type.
            if (type.IsInterface || type.IsAbstract || type.IsGenericType || typeof(Delegate).IsAssignableFrom(type)) return false;
            if (type.Namespace != null && type.Namespace.StartsWith("System", StringComparison.Ordinal)) return false;
            return type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static bool IsElementSerializable(Type element) =>
            element.IsValueType || element == typeof(string) || typeof(Object).IsAssignableFrom(element) ||
            (!element.IsArray && !(element.IsGenericType && element.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializable(element));
    }
}
