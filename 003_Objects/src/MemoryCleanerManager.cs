/*
 * A static interface to start and stop scene-unload handling and to clear unused references by
 * component type. Each method body is empty, so calls have no effect.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class MemoryCleanerManager
{

    public static void Play()
    {

    }

    public static void Stop()
    {

    }

    private static void OnSceneUnloaded(Scene _scene)
    {

    }

    public static void ClearUnusedReferences()
    {

    }

    private static void CleanComponent(Type _type)
    {

    }
}
