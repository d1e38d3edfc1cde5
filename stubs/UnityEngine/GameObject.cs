// Stand-in for the Unity engine (UnityEngine): GameObject, a named, taggable holder of components in the hierarchy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool dontDestroyOnLoad;
        private bool isPrefab;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false, Type.EmptyTypes) { }

        // Like Unity: the listed components are added at once (Awake/OnEnable unless deferred).
        public GameObject(string name, params Type[] components) : this(name, false, components) { }

        private GameObject(string name, bool prefab, Type[] componentTypes)
        {
            this.name = name;
            isPrefab = prefab;
            Transform t = new Transform();
            t.gameObjectRef = this;
            components.Add(t);
            Engine.RegisterObject(this);
            if (componentTypes != null)
            {
                foreach (Type type in componentTypes) AddComponent(type);
            }
        }

        // Stand-in only: makes a root that is a prefab (a template for Instantiate).
        // A prefab and everything under it gets no messages, is not in Engine.Objects and is not found by Find.
        public static GameObject CreatePrefab(string name, params Type[] components) => new GameObject(name, true, components);

        // Stand-in only: true for a root made by CreatePrefab.
        public bool IsPrefab => isPrefab;

        // True when this object or one of its parents is a prefab.
        internal bool IsPrefabPart
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentRef)
                {
                    if (t.gameObjectRef.isPrefab) return true;
                }
                return false;
            }
        }

        public Transform transform => (Transform)components[0];

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentRef)
                {
                    if (!t.gameObjectRef.activeSelfValue) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value || destroyed) return;
            activeSelfValue = value;
            Engine.SyncTree(this);
        }

        // ---- Components

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T found) return found;
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T t) found.Add(t);
            }
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent: " + type + " is not a concrete component type");

            if (typeof(Transform).IsAssignableFrom(type))
            {
                // One transform per object; asking for a RectTransform upgrades a plain Transform.
                if (type == typeof(RectTransform)) return EnsureRectTransform();
                return transform;
            }

            if (Component.NeedsRectTransform(type)) EnsureRectTransform();

            Component component = (Component)Activator.CreateInstance(type, nonPublic: true);
            AttachComponent(component);
            Engine.SyncObject(this);
            return component;
        }

        // Adds an already made component without sending messages (used by AddComponent and Instantiate).
        internal void AttachComponent(Component component)
        {
            component.gameObjectRef = this;
            components.Add(component);
            Engine.RegisterComponent(component);
        }

        // Replaces a plain Transform by a RectTransform that keeps position, parent and children.
        internal RectTransform EnsureRectTransform()
        {
            if (transform is RectTransform existing) return existing;
            Transform old = transform;
            RectTransform rect = new RectTransform();
            rect.gameObjectRef = this;
            rect.localPositionValue = old.localPositionValue;
            rect.localRotationValue = old.localRotationValue;
            rect.localScaleValue = old.localScaleValue;
            rect.parentRef = old.parentRef;
            if (old.parentRef != null)
            {
                int index = old.parentRef.children.IndexOf(old);
                old.parentRef.children[index] = rect;
            }
            foreach (Transform child in old.children)
            {
                child.parentRef = rect;
                rect.children.Add(child);
            }
            old.children.Clear();
            old.parentRef = null;
            old.destroyed = true;
            components[0] = rect;
            return rect;
        }

        // ---- Find and messages

        // The first active scene object with that name (or path "a/b"), in creation order; null if none.
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            string[] parts = name.TrimStart('/').Split('/', 2);
            foreach (GameObject go in Engine.Objects)
            {
                if (go.name != parts[0] || !go.activeInHierarchy) continue;
                if (parts.Length == 1) return go;
                if (go.transform.parentRef != null) continue;
                Transform found = go.transform.Find(parts[1]);
                if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            return null;
        }

        // Calls the method (public or private, taking no parameter or one that accepts null) on every MonoBehaviour here.
        public void SendMessage(string methodName, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour mb)) continue;
                MethodInfo method = Messages.FindMethod(c.GetType(), methodName, null);
                if (method == null) continue;
                received = true;
                object[] args = method.GetParameters().Length == 0 ? null : new object[] { null };
                Engine.Invoke(mb, method, args);
            }
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
