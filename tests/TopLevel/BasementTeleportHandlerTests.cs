/*
 * Uses the basement teleporter with no game running. It checks that one effect is spawned from the
 * prefab at the teleporter's set position and started, and that the teleport clip plays on the
 * teleporter's own audio source.
 */
using UnityEngine;
using Xunit;
using static Tests.Fields;
using Object = UnityEngine.Object;

namespace Tests.TopLevel
{
    public class BasementTeleportHandlerTests
    {
        [Fact]
        public void UsedOutsideAGameTheTeleporterShowsItsEffectAtItsOwnPlaceAndPlaysItsSound()
        {
            GameObject prefab = Frames.Inactive("effect");
            prefab.AddComponent<EffectAnimator>();
            GameObject go = Frames.Inactive("teleporter");
            var teleporter = Parts.Fill(go.AddComponent<BasementTeleportHandler>());
            Set(teleporter, "effectAnimPrefab", prefab);
            Set(teleporter, "teleporterPosition", new Vector2(4f, -2f));
            var clip = new AudioClip { samples = 44100 };
            Set(teleporter, "teleportClip", clip);
            go.SetActive(true);
            try
            {
                // Activating the object makes this component the static Instance.
                Assert.Same(teleporter, BasementTeleportHandler.Instance);
                teleporter.UseTeleporter();
                var effect = Assert.Single(((Transform)Get(teleporter, "effectContainer")).GetComponentsInChildren<EffectAnimator>(true));
                Assert.True(effect.HasStarted);
                // The effect takes the teleporter's 2D position, with z at 0.
                Assert.Equal(new Vector3(4f, -2f, 0f), effect.transform.position);
                var source = (AudioSource)Get(teleporter, "audioSource");
                Assert.Same(clip, source.clip);
                Assert.True(source.isPlaying);
            }
            finally
            {
                Object.DestroyImmediate(go);
                Object.DestroyImmediate(prefab);
            }
        }
    }
}
