using System.Collections.Generic;
using UnityEngine;

/// <summary>Keeps copies of common objects (effects) to use again: each is asked for by its prefab and released back.</summary>
public class PoolManager : Singleton<PoolManager>
{
    private readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();
    private readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

    /// <summary>A copy of the prefab, active: a released one when there is one, else a new one.</summary>
    public GameObject AskForCommonObject(GameObject prefab)
    {
        if (!pools.TryGetValue(prefab, out Stack<GameObject> pool))
            pools[prefab] = pool = new Stack<GameObject>();
        GameObject instance = null;
        while (pool.Count > 0 && instance == null)
            instance = pool.Pop();
        if (instance == null)
        {
            instance = Instantiate(prefab, transform);
            prefabOf[instance] = prefab;
        }
        instance.SetActive(true);
        return instance;
    }

    /// <summary>The copy goes back to its pool, hidden (an object the pool did not make is destroyed).</summary>
    public void ReleaseCommonObject(GameObject instance)
    {
        if (instance == null)
            return;
        if (!prefabOf.TryGetValue(instance, out GameObject prefab))
        {
            Destroy(instance);
            return;
        }
        instance.SetActive(false);
        pools[prefab].Push(instance);
    }
}
