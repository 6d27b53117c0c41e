using System;
using UnityEngine;

/// <summary>
/// Opens the game's built-in loading screens: the screen's prefab (Resources/LoadingScreens/name),
/// or a blank one that closes by itself after closeAfterSeconds; setup gets the screen's object.
/// </summary>
public static class LoadingScreen
{
    public static float closeAfterSeconds = 2f;

    public static GameObject OpenPanel(BuiltInLoadingScreen screen, Action<GameObject> setup)
    {
        GameObject prefab = Resources.Load<GameObject>("LoadingScreens/" + screen);
        GameObject panel = prefab != null ? UnityEngine.Object.Instantiate(prefab) : new GameObject(screen.ToString(), typeof(LoginBonusIconHandler));
        setup?.Invoke(panel);
        if (prefab == null) UnityEngine.Object.Destroy(panel, closeAfterSeconds);
        return panel;
    }
}
