/*
 * Checks how a player's corruption changes their body, their label and the scene around them, all
 * driven through one PlayerCorruption built over a hand-assembled PlayerController. The test wires
 * the controller's private fields (rigid body, label, character, light cone, sounds) by
 * reflection, because the object stays inactive and none of its own setup runs. It then walks one
 * path: corrupt the player twice, raise the corruption level for a non-explorer and then for an
 * explorer, and end the corruption. Change and pickup events are counted along the way. Every
 * object made here is destroyed in the finally block.
 */
using System.Collections.Generic;
using Handlers;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Entity
{
    public class PlayerCorruptionTests
    {
        [Fact]
        public void CorruptionLightensThePlayerAndShowsItsLabelAndArtifactsOnlyWeighOnExplorers()
        {
            // The object is made inactive before any component is added, so Unity never calls the
            // components' Awake or Update. Every reference the corruption code reads must
            // therefore be set by hand below.
            var go = new GameObject("player");
            go.SetActive(false);
            var player = go.AddComponent<PlayerController>();
            // Set writes a private field by reflection; "rigidBody" must match the controller's
            // field name exactly.
            Set(player, "rigidBody", go.AddComponent<Rigidbody2D>());
            var label = new GameObject("label");
            Set(player, "corruptLabelObject", label);
            var cone = new GameObject("cone").AddComponent<LightCone>();
            cone.lightCone = cone.gameObject.AddComponent<SpriteRenderer>();
            cone.lightCone.material = new Material((Shader)null);
            var character = cone.gameObject.AddComponent<PlayerCharacter>();
            Set(character, "lightCone", cone);
            Set(player, "character", character);
            // Ten sound slots and ten beam clips are created so that any index the corruption code
            // picks to play a beam is in range.
            character.sfx = new AudioSource[10];
            for (int i = 0; i < 10; i++) character.sfx[i] = cone.gameObject.AddComponent<AudioSource>();
            var shadows = new GameObject("shadows").AddComponent<ShadowCast2D>();
            var clips = shadows.gameObject.AddComponent<AudioClipHandler>();
            clips.SoundEffectBeams = new AudioClip[10];
            for (int i = 0; i < 10; i++) clips.SoundEffectBeams[i] = new AudioClip();
            // The corruption object holds the player and changes that player's mass, label and
            // character directly.
            var corruption = new PlayerCorruption(player);
            var changes = new List<bool>();
            int pickups = 0;
            corruption.OnCorruptionChanged += changes.Add;
            corruption.OnUserArtifactPickup += () => pickups++;
            try
            {
                // Corrupting twice for different reasons raises the change event only once, so
                // changes ends up holding a single true. After the first call the mass is 0.5.
                corruption.CorruptionStateChange(true, ECorruptionReasonChange.PickupArtifact, playSound: false);
                corruption.CorruptionStateChange(true, ECorruptionReasonChange.DemonContact, playSound: false);
                Assert.True(corruption.IsCorrupted());
                Assert.Equal(0.5f, player.mass);
                Assert.True(label.activeSelf);
                Assert.Equal(new[] { true }, changes);

                // The player's role has not been set yet, so raising the level does nothing and
                // the level stays at 0.
                corruption.SetCorruptionLevel(2, true);
                Assert.Equal(0, corruption.GetCorruptionLevel());
                // As an explorer, level 2 sets mass to 0.55, shadow length to 10 and the cone's
                // _Shrink to 0.5. So artifacts weigh only on explorers.
                player.CurrentRole = global::Handlers.GameHandlers.PlayerHandlers.ERole.Explorer;
                corruption.SetCorruptionLevel(2, true);
                Assert.Equal(0.55f, player.mass, 4);
                Assert.Equal(10f, shadows.shadowLength);
                Assert.Equal(0.5f, cone.lightCone.material.GetFloat("_Shrink"));
                // Dropping to level 1 leaves the pickup event fired exactly once in total.
                corruption.SetCorruptionLevel(1, true);
                Assert.Equal(1, pickups);

                // End lifts the corruption. Mass goes to 0.9, not back to the earlier 0.5, the
                // label hides, and a false is appended to the change list.
                corruption.End();
                Assert.False(corruption.IsCorrupted());
                Assert.Equal(0.9f, player.mass);
                Assert.False(label.activeSelf);
                Assert.Equal(new[] { true, false }, changes);
                // Leaving corruption sounds one of the beams.
                Assert.Contains(character.sfx, sfx => sfx.clip != null && System.Array.IndexOf(clips.SoundEffectBeams, sfx.clip) >= 0);
            }
            finally
            {
                // The label, cone and shadows live on their own root objects, so each must be
                // destroyed on its own.
                foreach (var obj in new Object[] { go, label, cone.gameObject, shadows.gameObject })
                    Object.DestroyImmediate(obj);
            }
        }
    }
}
