// Small working replacement for the ObjectPool extensions: pooled prefabs spawn reused inactive clones and recycle them back.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
    static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();
    static Dictionary<GameObject, GameObject> spawned = new Dictionary<GameObject, GameObject>();

    public static T CreatePool<T>(this T prefab) where T : Component
    {
        if (!pools.ContainsKey(prefab.gameObject))
            pools[prefab.gameObject] = new List<GameObject>();
        return prefab;
    }

    public static T Spawn<T>(this T prefab) where T : Component
    {
        return prefab.Spawn(Vector3.zero);
    }

    public static T Spawn<T>(this T prefab, Vector3 position) where T : Component
    {
        List<GameObject> pool;
        GameObject obj = null;
        if (pools.TryGetValue(prefab.gameObject, out pool))
        {
            pool.RemoveAll(go => go == null);
            if (pool.Count > 0)
            {
                obj = pool[0];
                pool.RemoveAt(0);
            }
            spawned[obj = obj ?? ((T)Object.Instantiate(prefab)).gameObject] = prefab.gameObject;
        }
        else
            obj = ((T)Object.Instantiate(prefab)).gameObject;
        obj.transform.position = position;
        obj.SetActive(true);
        return obj.GetComponent<T>();
    }

    public static void Recycle<T>(this T obj) where T : Component
    {
        GameObject prefab;
        if (spawned.TryGetValue(obj.gameObject, out prefab))
        {
            spawned.Remove(obj.gameObject);
            obj.gameObject.SetActive(false);
            pools[prefab].Add(obj.gameObject);
        }
        else
            Object.Destroy(obj.gameObject);
    }
}
