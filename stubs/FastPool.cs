// Replacement for the pooling asset: a pool per id keeps the copies of its prefab; FastInstantiate
// reuses an inactive copy or instantiates the prefab, FastDestroy deactivates a copy and keeps it.
using System.Collections.Generic;
using UnityEngine;

public static class FastPoolManager
{
    static readonly Dictionary<int, FastPool> pools = new Dictionary<int, FastPool>();

    public static FastPool GetPool(int id, GameObject prefab = null, bool createIfNotExists = true)
    {
        FastPool pool;
        if (!pools.TryGetValue(id, out pool) && createIfNotExists) pools[id] = pool = new FastPool(prefab);
        return pool;
    }

    internal static void Clear() { pools.Clear(); }
}

public class FastPool
{
    readonly GameObject prefab;
    readonly List<GameObject> cache = new List<GameObject>();

    internal FastPool(GameObject prefab) { this.prefab = prefab; }

    public GameObject FastInstantiate(Transform parent = null)
    {
        cache.RemoveAll(g => g == null);
        GameObject go = cache.Find(g => !g.activeSelf);
        if (go == null)
        {
            go = Object.Instantiate(prefab);
            cache.Add(go);
        }
        else go.SetActive(true);
        if (parent != null) go.transform.parent = parent;
        return go;
    }

    public void FastDestroy(GameObject go)
    {
        go.SetActive(false);
        if (!cache.Contains(go)) cache.Add(go);
    }
}
