// Stand-in for the Unity engine's render pipeline (core and Universal): pipeline assets, renderer data and features,
// volumes, 2D lights and sorting groups keep their settings as state; nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public static class QualitySettings
    {
        static int level;

        /// <summary>
        /// A single value shared by every quality level in this stub; in Unity it is the asset of
        /// the current quality level, so SetQualityLevel can change it.
        /// </summary>
        public static RenderPipelineAsset renderPipeline { get; set; }

        public static int GetQualityLevel() { return level; }

        public static void SetQualityLevel(int index) { level = index; }
    }
}

namespace UnityEngine.Rendering
{
    public abstract class RenderPipelineAsset : ScriptableObject { }

    public static class GraphicsSettings
    {
        public static RenderPipelineAsset defaultRenderPipeline { get; set; }

        // The pipeline in use: the quality level's, else the default.
        public static RenderPipelineAsset renderPipelineAsset => QualitySettings.renderPipeline ?? defaultRenderPipeline;
    }

    public class VolumeComponent : ScriptableObject
    {
        public bool active { get; set; } = true;
    }

    public class VolumeParameter<T>
    {
        public VolumeParameter(T value) { this.value = value; }

        public T value { get; set; }
    }

    /// <summary>
    /// The value is stored as given in this stub, while Unity's ClampedFloatParameter clamps it to
    /// min and max when it is set.
    /// </summary>
    public class ClampedFloatParameter : VolumeParameter<float>
    {
        public ClampedFloatParameter(float value, float min, float max) : base(value)
        {
            this.min = min;
            this.max = max;
        }

        public float min { get; }

        public float max { get; }
    }

    public class VolumeProfile : ScriptableObject
    {
        public List<VolumeComponent> components { get; } = new List<VolumeComponent>();

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }
    }

    public class Volume : Behaviour
    {
        public VolumeProfile profile { get; set; } = new VolumeProfile();

        public float weight { get; set; } = 1f;
    }

    public sealed class SortingGroup : Behaviour { }
}

namespace UnityEngine.Rendering.Universal
{
    public sealed class Vignette : VolumeComponent
    {
        public ClampedFloatParameter intensity { get; } = new ClampedFloatParameter(0f, 0f, 1f);
    }

    public abstract class ScriptableRendererFeature : ScriptableObject
    {
        public bool isActive { get; private set; } = true;

        public void SetActive(bool active) { isActive = active; }
    }

    public abstract class ScriptableRendererData : ScriptableObject
    {
        public List<ScriptableRendererFeature> rendererFeatures { get; } = new List<ScriptableRendererFeature>();
    }

    public class UniversalRenderPipelineAsset : RenderPipelineAsset
    {
        // The renderers this pipeline can draw with; the game reads the list through reflection by this name.
        ScriptableRendererData[] m_RendererDataList = Array.Empty<ScriptableRendererData>();
    }

    public abstract class ScriptableRenderPass { }

    public class ScriptableRenderer
    {
        readonly Dictionary<string, bool> passesActive = new Dictionary<string, bool>();

        public List<ScriptableRenderPass> activeRenderPassQueue { get; } = new List<ScriptableRenderPass>();

        public void SetActiveRenderPassByName(string passName, bool active) { passesActive[passName] = active; }
    }

    public class UniversalAdditionalCameraData : MonoBehaviour
    {
        public ScriptableRenderer scriptableRenderer { get; } = new ScriptableRenderer();
    }

    public static class CameraExtensions
    {
        public static UniversalAdditionalCameraData GetUniversalAdditionalCameraData(this Camera camera)
        {
            return camera.GetComponent<UniversalAdditionalCameraData>() ?? camera.gameObject.AddComponent<UniversalAdditionalCameraData>();
        }
    }

    public class Light2D : Behaviour
    {
        public Color color { get; set; } = Color.white;

        public float intensity { get; set; } = 1f;

        float falloffIntensity = 0.5f;

        public float pointLightInnerAngle { get; set; } = 360f;

        public float pointLightOuterAngle { get; set; } = 360f;

        public float pointLightInnerRadius { get; set; }

        public float pointLightOuterRadius { get; set; } = 1f;

        public void SetFalloffIntensity(float intensity) { falloffIntensity = intensity; }
    }
}
