// Small working replacement of Fast Pool (FastPool / FastPoolManager), written from its callers: clones of one prefab reused from a cache.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pool of clones of <see cref="sourcePrefab"/> (set in the inspector, or by FastPoolManager.GetPool).
/// FastInstantiate reuses a cached clone or clones the prefab, puts it under the parent and activates it;
/// FastDestroy deactivates it and caches it again, leaving it under its parent.
/// </summary>
[Serializable]
public class FastPool
{
    public GameObject sourcePrefab;

    [NonSerialized] Stack<GameObject> cache;

    Stack<GameObject> Cache { get { return cache ?? (cache = new Stack<GameObject>()); } }

    public FastPool() { }

    public FastPool(GameObject prefab) { sourcePrefab = prefab; }

    /// <summary>Readies the pool; clones stay under the parent they were given.</summary>
    public bool Init(Transform root)
    {
        return sourcePrefab != null;
    }

    public GameObject FastInstantiate(Transform parent)
    {
        GameObject go = null;
        while (go == null && Cache.Count > 0) go = Cache.Pop();
        if (go == null) go = UnityEngine.Object.Instantiate(sourcePrefab);
        go.transform.SetParent(parent, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.SetActive(true);
        return go;
    }

    public T FastInstantiate<T>(Transform parent) where T : Component
    {
        return FastInstantiate(parent).GetComponent<T>();
    }

    public void FastDestroy(GameObject go)
    {
        if (go == null || Cache.Contains(go)) return;
        go.SetActive(false);
        Cache.Push(go);
    }

    public void FastDestroy<T>(T component) where T : Component
    {
        if (component != null) FastDestroy(component.gameObject);
    }
}

/// <summary>Pools made on demand, one per prefab.</summary>
public static class FastPoolManager
{
    static readonly Dictionary<GameObject, FastPool> pools = new Dictionary<GameObject, FastPool>();

    public static FastPool GetPool(GameObject prefab, bool createIfNotExists)
    {
        FastPool pool;
        if (!pools.TryGetValue(prefab, out pool) && createIfNotExists)
            pools[prefab] = pool = new FastPool(prefab);
        return pool;
    }
}
