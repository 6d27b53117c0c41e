/*
 * Switches a URP renderer feature on and off with reference counting. Callers register an instance
 * id to need the grab pass, and the feature stays on until the last id is removed. The feature is
 * found by reading the pipeline asset's private renderer data list through reflection, with the
 * field resolved once in the static constructor, and then matching each feature's class name.
 * SetRendererFeatureActive calls SetActive only when the state actually changes.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public static class URPExtension
{
    private const string CST_RENDERER_FEATURE_GRABPASS = "GrabFinalOutput";

    /// <summary>
    /// The Contains check keeps ids unique, so enabling twice with the same id needs only one
    /// disable.
    /// </summary>
    private static List<int> GrabPassUsers = new();


    private static FieldInfo RenderDataList_FieldInfo;

    static URPExtension()
    {
        System.Type type_info = typeof(UniversalRenderPipelineAsset);

        // 2022.3.28f1 (Forward renderer).
        RenderDataList_FieldInfo = type_info.GetField("m_RendererDataList", BindingFlags.NonPublic | BindingFlags.Instance);
    }

    public static void EnableGrabPass(int _instanceId)
    {
        if (GrabPassUsers.Contains(_instanceId) == false)
            GrabPassUsers.Add(_instanceId);

        SetRendererFeatureActive(CST_RENDERER_FEATURE_GRABPASS, true);
    }

    public static void DisableGrabPass(int _instanceId)
    {
        // Removing an id that was never added changes nothing, but the feature is still disabled
        // if no ids are left.
        GrabPassUsers.Remove(_instanceId);
        if (GrabPassUsers.Count > 0)
        {
            // Not safe to disable the feature, another one still using it.
            return;
        }

        SetRendererFeatureActive(CST_RENDERER_FEATURE_GRABPASS, false);
    }

    #region Helper Functions
    /// <summary>
    /// Looks up the asset in order: the one passed in, the default pipeline, the quality level's
    /// pipeline, then renderPipelineAsset; if none is a URP asset, it logs an error and returns
    /// null. A field lookup that failed in the static constructor yields null through ?..
    /// </summary>
    private static ScriptableRendererData[] GetRendererDataList(UniversalRenderPipelineAsset asset = null)
    {
        if (asset is not null)
            return (ScriptableRendererData[])RenderDataList_FieldInfo?.GetValue(asset);

        if ((asset = GraphicsSettings.defaultRenderPipeline as UniversalRenderPipelineAsset) is not null)
            return (ScriptableRendererData[])RenderDataList_FieldInfo?.GetValue(asset);

        if ((asset = QualitySettings.renderPipeline as UniversalRenderPipelineAsset) is not null)
            return (ScriptableRendererData[])RenderDataList_FieldInfo?.GetValue(asset);

        var type_info = typeof(UniversalRenderPipelineAsset);
        asset = GraphicsSettings.renderPipelineAsset as UniversalRenderPipelineAsset;
        if (asset is null || type_info.IsAssignableFrom(asset.GetType()) == false)
        {
            UnityEngine.Debug.LogError($"[{nameof(URPExtension)}.{nameof(GetRendererDataList)}] Unable to get URP render data list.");
            return null;
        }

        return (ScriptableRendererData[])RenderDataList_FieldInfo?.GetValue(asset);
    }

    /// <summary>
    /// Matches the runtime class's short name, not the feature's display name, and returns the
    /// first match across all renderer data, so only that feature is toggled.
    /// </summary>
    private static ScriptableRendererFeature GetRendererFeature(string typeName)
    {
        var rendererDataList = GetRendererDataList();
        if (rendererDataList is null || rendererDataList.Length <= 0)
            return null;

        for (var index = 0; index < rendererDataList.Length; index++)
        {
            var rendererData = rendererDataList[index];
            if (rendererData is null)
                continue;

            var rendererFeatures = rendererData.rendererFeatures;
            if (rendererFeatures is null || rendererFeatures.Count <= 0)
                continue;

            foreach (var rendererFeature in rendererFeatures)
            {
                if (rendererFeature is not null &&
                    rendererFeature.GetType().Name == typeName)
                {
                    return rendererFeature;
                }
            }
        }
        return null;
    }

    private static bool IsRendererFeatureActive(string typeName, bool defaultValue = false)
    {
        var targetFeature = GetRendererFeature(typeName);
        // Falls back to defaultValue when no matching feature is found.
        return targetFeature is not null ? targetFeature.isActive : defaultValue;
    }

    private static void SetRendererFeatureActive(string typeName, bool active)
    {
        var targetFeature = GetRendererFeature(typeName);
        if (targetFeature is null || targetFeature.isActive == active)
            return;

        targetFeature.SetActive(active);
    }
    #endregion
}
