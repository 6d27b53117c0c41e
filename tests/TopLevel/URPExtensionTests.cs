/*
 * Checks that the grab pass is counted per caller id. A renderer data holding the grab feature is
 * put into a pipeline asset made the default, and the feature is expected to stay active while any
 * id that enabled it has not yet disabled it. The previous default pipeline is restored
 * afterwards.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class URPExtensionTests
    {
        // The pipeline's renderer and its grab pass feature, found by this type name.
        public class Renderer2DData : ScriptableRendererData { }
        public class GrabFinalOutput : ScriptableRendererFeature { }

        [Fact]
        public void TheGrabPassStaysOnUntilItsLastUserLetsGo()
        {
            var feature = ScriptableObject.CreateInstance<GrabFinalOutput>();
            var data = ScriptableObject.CreateInstance<Renderer2DData>();
            data.rendererFeatures.Add(feature);
            var asset = ScriptableObject.CreateInstance<UniversalRenderPipelineAsset>();
            // The asset's renderer list is private, so it is filled by reflection.
            Set(asset, "m_RendererDataList", new ScriptableRendererData[] { data });
            var previous = GraphicsSettings.defaultRenderPipeline;
            GraphicsSettings.defaultRenderPipeline = asset;
            try
            {
                // Starts inactive so the first enable visibly switches the feature on.
                feature.SetActive(false);
                URPExtension.EnableGrabPass(-101);
                Assert.True(feature.isActive);
                URPExtension.EnableGrabPass(-102);
                // Enabling -102 twice must count once: after a single disable for it, disabling
                // -101 turns the feature off.
                URPExtension.EnableGrabPass(-102);

                URPExtension.DisableGrabPass(-102);
                Assert.True(feature.isActive);
                URPExtension.DisableGrabPass(-101);
                Assert.False(feature.isActive);
            }
            finally
            {
                GraphicsSettings.defaultRenderPipeline = previous;
            }
        }
    }
}
