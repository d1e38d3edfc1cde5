// Stand-in for the Unity engine (UnityEngine): Component (a part of a GameObject) and Behaviour (a component that can be disabled).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectRef;

        public GameObject gameObject => gameObjectRef;

        public Transform transform => gameObjectRef?.transform;

        public override string name
        {
            get => gameObjectRef != null ? gameObjectRef.name : base.name;
            set
            {
                if (gameObjectRef != null) gameObjectRef.name = value;
                else base.name = value;
            }
        }

        public string tag
        {
            set => gameObjectRef.tag = value;
        }

        public T GetComponent<T>() => gameObjectRef.GetComponent<T>();

        // UI components live on objects whose transform is a RectTransform.
        internal static bool NeedsRectTransform(Type type) =>
            typeof(UI.Graphic).IsAssignableFrom(type) || typeof(UI.Selectable).IsAssignableFrom(type);
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                // A MonoBehaviour gets OnEnable / OnDisable.
                if (this is MonoBehaviour && gameObjectRef != null) Engine.SyncObject(gameObjectRef);
            }
        }
    }
}
