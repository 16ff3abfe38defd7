// Small working replacement for Pool Manager: named pools that spawn prefabs by name and reuse despawned instances.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public List<Transform> prefabs = new List<Transform>();
        List<Transform> despawned = new List<Transform>();

        void Awake()
        {
            if (poolName == "") poolName = name;
            PoolManager.Pools[poolName] = this;
        }

        public Transform Spawn(string prefabName, Transform parent)
        {
            Transform t = despawned.Find(d => d != null && d.name == prefabName);
            if (t != null)
                despawned.Remove(t);
            else
            {
                Transform prefab = prefabs.Find(p => p.name == prefabName);
                t = prefab != null ? (Transform)Instantiate(prefab) : new GameObject(prefabName).transform;
                t.name = prefabName;
            }
            t.SetParent(parent, false);
            t.gameObject.SetActive(true);
            return t;
        }

        public void Despawn(Transform t)
        {
            t.gameObject.SetActive(false);
            t.SetParent(transform, false);
            despawned.Add(t);
        }
    }
}
