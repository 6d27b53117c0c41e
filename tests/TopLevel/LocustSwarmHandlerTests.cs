/*
 * Tests LocustSwarmHandler with a Kitchen room and a Hall room, each with swarm and fog sprite
 * renderers using the Swarm and Fog shaders. InitializeLocusts registers the handler as Instance
 * and leaves the fog hidden. Triggering Kitchen for 2 seconds starts the swarm, shows the other
 * rooms' swarms, copies Kitchen's fog sprite to Hall and sets the Glow effect to 4. Fog opacity,
 * mirrored in the fog material's _Alpha, grows to about 0.3 at one second and about 0.57 at 2.2
 * seconds. Cancelling hides the sprites and zeroes the opacity.
 */
using System.Linq;
using Second;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class LocustSwarmHandlerTests
    {
        [Fact]
        public void ASwarmInARoomThickensItsFogOverItsTimeWhileTheOtherRoomsTakeItsLookAndCancellingClearsThem()
        {
            var go = Frames.Inactive("locusts");
            var handler = go.AddComponent<LocustSwarmHandler>();
            LocustSwarmHandler.LocustRoomShader Room(string name)
            {
                var room = new LocustSwarmHandler.LocustRoomShader { roomName = name };
                room.swarmSprite = Parts.Child(handler, name + " swarm").AddComponent<SpriteRenderer>();
                room.fogSprite = Parts.Child(handler, name + " fog").AddComponent<SpriteRenderer>();
                room.swarmSprite.material = new Material(Shader.Find("Swarm"));
                room.fogSprite.material = new Material(Shader.Find("Fog"));
                return room;
            }
            var kitchen = Room("Kitchen");
            var hall = Room("Hall");
            // Only Kitchen has a fog sprite, so Hall's sprite matching it after the trigger shows
            // that it was copied.
            kitchen.fogSprite.sprite = new Sprite();
            Set(handler, "swarms", new[] { kitchen, hall });
            go.SetActive(true);
            try
            {
                handler.InitializeLocusts();
                Assert.Same(handler, LocustSwarmHandler.Instance);
                Assert.False(kitchen.fogSprite.gameObject.activeSelf);
                handler.TriggerLocustsInRoom("Kitchen", 2);
                Assert.True(handler.locustStarted);
                Assert.Same(kitchen, handler.targetRoom);
                Assert.True(hall.swarmSprite.gameObject.activeSelf);
                Assert.Same(kitchen.fogSprite.sprite, hall.fogSprite.sprite);
                Assert.Equal(4f, EffectsManager.Instance.effect.effects.First(e => e.id == "Glow").Intensity);

                Frames.Wait(1f);
                // One second into the two-second swarm, the opacity lies between 0.25 and 0.33.
                Assert.InRange(NewMain.FogOpacity, 0.25f, 0.33f);
                Assert.InRange(kitchen.fogSprite.material.GetFloat("_Alpha"), 0.25f, 0.33f);
                Frames.Wait(1.2f);
                Assert.InRange(NewMain.FogOpacity, 0.55f, 0.584f);

                handler.CancelLocusts();
                Assert.False(handler.locustStarted);
                Assert.False(kitchen.fogSprite.gameObject.activeSelf || hall.swarmSprite.gameObject.activeSelf);
                Assert.Equal(0f, NewMain.FogOpacity);
            }
            finally
            {
                Object.DestroyImmediate(go);
                // Instance is static, so it is cleared here so that later tests do not see this
                // handler.
                LocustSwarmHandler.Instance = null;
            }
        }
    }
}
