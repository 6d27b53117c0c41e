/*
 * Checks PlayerShaderHandler on a player whose body and hat renderers end up sharing one material.
 * When enabled, the handler gives the renderers a material distinct from the materialEffect asset,
 * so tinting never writes to the asset itself. SetShaderState switches _Highlight on or off and
 * sets _HighlightColor for each highlight state, and SetFade writes _Fade. Disabling the handler
 * resets both values to zero, and a handler with nothing assigned ends up disabled.
 */
using UnityEngine;
using Xunit;
using static Tests.Fields;
using State = PlayerShaderHandler.EShaderState;

namespace Tests.TopLevel
{
    public class PlayerShaderHandlerTests
    {
        [Fact]
        public void HighlightsTintThePlayersOwnMaterialAndTurningTheHandlerOffClearsThemWhileNoEffectTurnsItOff()
        {
            var go = new GameObject("player");
            // The player stays inactive while renderers and the effect are assigned, so the
            // handler sees them when it is first enabled.
            go.SetActive(false);
            SpriteRenderer body = go.AddComponent<SpriteRenderer>(), hat = new GameObject("hat").AddComponent<SpriteRenderer>();
            var effect = new Material(Shader.Find("Player"));
            var handler = go.AddComponent<PlayerShaderHandler>();
            Set(handler, "renderers", new[] { body, hat });
            Set(handler, "materialEffect", effect);
            go.SetActive(true);
            var bare = new GameObject("bare").AddComponent<PlayerShaderHandler>();
            try
            {
                Material material = body.sharedMaterial;
                Assert.NotSame(effect, material);
                // Both renderers hold the same instance, so one property write tints the whole
                // player.
                Assert.Same(material, hat.sharedMaterial);

                handler.SetShaderState(State.HighlightRed);
                handler.SetFade(0.6f);
                Assert.Equal(1f, material.GetFloat("_Highlight"));
                Assert.Equal(Color.red, material.GetColor("_HighlightColor"));
                Assert.Equal(0.6f, material.GetFloat("_Fade"));

                // Default clears the highlight flag; HighlightGreen then shows that the colour
                // follows the state.
                handler.SetShaderState(State.Default);
                Assert.Equal(0f, material.GetFloat("_Highlight"));
                handler.SetShaderState(State.HighlightGreen);
                Assert.Equal(Color.green, material.GetColor("_HighlightColor"));

                handler.enabled = false;
                Assert.Equal(0f, material.GetFloat("_Highlight"));
                Assert.Equal(0f, material.GetFloat("_Fade"));
                // bare has no renderers or effect set and is expected to have turned itself off.
                Assert.False(bare.enabled);
            }
            finally
            {
                foreach (var obj in new[] { go, hat.gameObject, bare.gameObject }) Object.DestroyImmediate(obj);
            }
        }
    }
}
