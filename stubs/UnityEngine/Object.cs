// Stand-in for the Unity engine (UnityEngine): base of every engine object (null-like once destroyed).
using System;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId = 1;
        private int instanceId = nextInstanceId++;
        private string objectName = "";

        // Set when the object is destroyed; from then on it compares equal to null.
        internal bool destroyed;

        public virtual string name
        {
            get => objectName;
            set => objectName = value ?? "";
        }

        public int GetInstanceID() => instanceId;

        // Instantiate of an asset that is not a GameObject or component (a Sprite, an AudioClip): a shallow copy.
        internal Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.instanceId = nextInstanceId++;
            copy.objectName = objectName + "(Clone)";
            return copy;
        }

        // ---- Unity-style null: a destroyed object equals null and is false.

        private static bool IsNullLike(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            bool aNull = IsNullLike(a);
            bool bNull = IsNullLike(b);
            if (aNull || bNull) return aNull && bNull;
            return false;
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNullLike(o);

        public override bool Equals(object other)
        {
            if (other == null) return destroyed;
            if (other is Object o) return this == o;
            return false;
        }

        public override int GetHashCode() => instanceId;

        public override string ToString() => name + " (" + GetType().FullName + ")";

        // ---- Instantiate: deep copy of a GameObject hierarchy (see Cloner).

        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Cloner.Instantiate(original, null, false, new Pose(position, rotation));

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) =>
            Cloner.Instantiate(original, parent, true, new Pose(position, rotation));

        public static Object Instantiate(Object original, Transform parent) => Instantiate(original, parent, false);

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) =>
            Cloner.Instantiate(original, parent, instantiateInWorldSpace, null);

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Instantiate((Object)original, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Instantiate((Object)original, position, rotation, parent);

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            (T)Instantiate((Object)original, parent, false);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)Instantiate((Object)original, parent, worldPositionStays);

        // ---- Destroy: inside a frame the object goes at the end of the frame, outside a frame at once.

        public static void Destroy(Object obj)
        {
            if (IsNullLike(obj)) return;
            Engine.RequestDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        // Position and rotation given to Instantiate.
        internal readonly struct Pose
        {
            public readonly Vector3 position;
            public readonly Quaternion rotation;

            public Pose(Vector3 position, Quaternion rotation)
            {
                this.position = position;
                this.rotation = rotation;
            }
        }
    }
}
