/*
 * Places a map skin object from the shared BaseUnlockablePrefabHandler dictionaries, keyed by the
 * object's own name. A missing position gives the origin and a missing scale gives 1. Then SetUp
 * is run on every assigned LightsAndShadowsHandler, and null entries are skipped.
 */
using UnityEngine;
using static BaseUnlockablePrefabHandler;

public class MapSkinPrefabHandler : MonoBehaviour
{
    [SerializeField] private LightsAndShadowsHandler[] lightsAndShadowsHandlers;

    public void Initialize()
    {
        if (!UnlockablePositions.ContainsKey(transform.name))
            transform.localPosition = Vector3.zero;
        else
            transform.localPosition = new Vector3(UnlockablePositions[transform.name][0],
                UnlockablePositions[transform.name][1],
                UnlockablePositions[transform.name][2]);

        if (!UnlockableScales.ContainsKey(transform.name))
            transform.localScale = Vector3.one;
        else
            transform.localScale = new Vector3(UnlockableScales[transform.name], 
                UnlockableScales[transform.name],
                UnlockableScales[transform.name]);

        foreach (LightsAndShadowsHandler go in lightsAndShadowsHandlers)
        {
            if (go == null) continue;
            go.SetUp();
        }
    }
}
