// Stand-in for the Unity engine (UnityEngine): 2D colliders, layers and a point-test Raycast; Rigidbody2D takes forces but nothing moves.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly Dictionary<string, int> Layers = new Dictionary<string, int>
        {
            ["DragBox"] = 11,
        };

        public int value { get; set; }

        // -1 for an unknown layer name.
        public static int NameToLayer(string layerName) => Layers.TryGetValue(layerName, out int layer) ? layer : -1;

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };
    }

    public class Collider2D : Behaviour
    {
        internal virtual bool OverlapPoint(Vector2 point) => false;
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 m_Size = Vector2.one;

        public Vector2 size
        {
            get => m_Size;
            set => m_Size = value;
        }

        // The box: transform.position ± size / 2, scaled by lossyScale (rotation ignored).
        internal override bool OverlapPoint(Vector2 point)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 center = transform.position;
            float halfWidth = Mathf.Abs(size.x * scale.x) / 2f;
            float halfHeight = Mathf.Abs(size.y * scale.y) / 2f;
            return Mathf.Abs(point.x - center.x) <= halfWidth && Mathf.Abs(point.y - center.y) <= halfHeight;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        // Point test at the origin (the game casts straight into the screen): the first enabled collider,
        // in creation order, on an active object whose layer is in the mask and whose box holds the origin.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            foreach (GameObject go in Engine.Objects)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Collider2D collider in go.GetComponents<Collider2D>())
                {
                    if (collider.enabled && collider.OverlapPoint(origin))
                        return new RaycastHit2D { collider = collider };
                }
            }
            return default;
        }
    }

    public enum ForceMode2D
    {
        Impulse = 1,
    }

    // No physics runs here: forces are accepted and forgotten.
    public class Rigidbody2D : Component
    {
        public void AddForce(Vector2 force, ForceMode2D mode) { }

        public void AddTorque(float torque) { }
    }
}
