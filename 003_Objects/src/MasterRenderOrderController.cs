using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws the registered objects in depth order: the lower an object stands, the later it is drawn.
/// </summary>
public class MasterRenderOrderController : Singleton<MasterRenderOrderController>
{
    public float unitsPerOrder = 0.01f;

    private readonly List<GameObject> registered = new List<GameObject>();

    public void Register(GameObject obj)
    {
        if (!registered.Contains(obj))
            registered.Add(obj);
    }

    private void LateUpdate()
    {
        registered.RemoveAll(o => o == null);
        foreach (var registeredObject in registered)
        {
            int order = -(int)(registeredObject.transform.position.y / unitsPerOrder);
            foreach (var renderer in registeredObject.GetComponentsInChildren<SpriteRenderer>())
                renderer.sortingOrder = order;
        }
    }
}
