// Stand-in for EZ Pooling (EZ_Pooling.EZ_PoolManager): reuses despawned copies of a prefab instead of instantiating new ones.
using System.Collections.Generic;
using UnityEngine;

namespace EZ_Pooling
{
    public static class EZ_PoolManager
    {
        // Every copy made from a prefab, keyed by that prefab.
        private static readonly Dictionary<Transform, List<Transform>> pools = new Dictionary<Transform, List<Transform>>(ReferenceEqualityComparer.Instance);

        // Copies that are despawned and may be handed out again.
        private static readonly HashSet<Transform> despawned = new HashSet<Transform>(ReferenceEqualityComparer.Instance);

        // Which pool (prefab) each copy belongs to.
        private static readonly Dictionary<Transform, Transform> prefabOfCopy = new Dictionary<Transform, Transform>(ReferenceEqualityComparer.Instance);

        public static Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
        {
            if (!pools.TryGetValue(prefab, out List<Transform> copies))
            {
                copies = new List<Transform>();
                pools[prefab] = copies;
            }
            DropDestroyed(copies);

            Transform copy = null;
            foreach (Transform candidate in copies)
            {
                if (despawned.Contains(candidate))
                {
                    copy = candidate;
                    break;
                }
            }

            if (copy != null)
            {
                despawned.Remove(copy);
                copy.position = position;
                copy.rotation = rotation;
            }
            else
            {
                copy = Object.Instantiate(prefab, position, rotation);
                copies.Add(copy);
                prefabOfCopy[copy] = prefab;
            }

            copy.gameObject.SetActive(true);
            copy.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
            return copy;
        }

        // Sends OnDespawned, deactivates the copy and makes it reusable.
        // Already despawned copies are left alone; transforms no pool knows are just deactivated.
        public static void Despawn(Transform copy)
        {
            if (copy == null) return;

            if (!prefabOfCopy.ContainsKey(copy))
            {
                copy.gameObject.SetActive(false);
                return;
            }
            if (despawned.Contains(copy)) return;

            copy.gameObject.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
            copy.gameObject.SetActive(false);
            despawned.Add(copy);
        }

        // For the host: forget every pool (the copies themselves are left as they are).
        public static void Reset()
        {
            pools.Clear();
            despawned.Clear();
            prefabOfCopy.Clear();
        }

        // Forgets copies that were destroyed.
        private static void DropDestroyed(List<Transform> copies)
        {
            for (int i = copies.Count - 1; i >= 0; i--)
            {
                Transform copy = copies[i];
                if (copy == null)
                {
                    copies.RemoveAt(i);
                    despawned.Remove(copy);
                    prefabOfCopy.Remove(copy);
                }
            }
        }
    }
}
