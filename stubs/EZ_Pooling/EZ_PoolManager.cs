// Stand-in for EZ_Pooling's pool manager. Spawn reuses a despawned instance of the prefab or instantiates one,
// places and activates it and sends OnSpawned through its hierarchy; Despawn sends OnDespawned and deactivates it.
using System.Collections.Generic;
using UnityEngine;

namespace EZ_Pooling
{
    public static class EZ_PoolManager
    {
        static Dictionary<Transform, List<Transform>> pools = new Dictionary<Transform, List<Transform>>();
        static HashSet<Transform> despawned = new HashSet<Transform>();

        public static Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
        {
            if (!pools.TryGetValue(prefab, out List<Transform> pool)) pools[prefab] = pool = new List<Transform>();
            pool.RemoveAll(t => t == null);
            Transform instance = pool.Find(t => despawned.Contains(t));
            if (instance != null)
            {
                despawned.Remove(instance);
                instance.position = position;
                instance.rotation = rotation;
                instance.gameObject.SetActive(true);
            }
            else
            {
                instance = Object.Instantiate(prefab, position, rotation);
                instance.name = prefab.name + (pool.Count + 1);
                pool.Add(instance);
            }
            instance.gameObject.BroadcastMessage("OnSpawned");
            return instance;
        }

        public static void Despawn(Transform instance)
        {
            if (instance == null || despawned.Contains(instance)) return;
            instance.gameObject.BroadcastMessage("OnDespawned");
            despawned.Add(instance);
            instance.gameObject.SetActive(false);
        }

        internal static void Reset()
        {
            pools = new Dictionary<Transform, List<Transform>>();
            despawned = new HashSet<Transform>();
        }
    }
}
