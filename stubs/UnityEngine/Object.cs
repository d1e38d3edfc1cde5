// Stand-in for the Unity engine (UnityEngine): base of every engine object (null-like once destroyed).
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

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Cloner.Instantiate(original, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Instantiate((Object)original, position, rotation);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            // Unlike Unity, this stub marks the root even when the target is a child. Unity only
            // logs a warning for a non-root object and leaves it alone.
            go.transform.root.gameObject.dontDestroyOnLoad = true;
        }
    }
}
