/*
 * Wires an ArcadeJoyStick_IO and an MQPlayerController by reflection on inactive objects and
 * activates them. It then pushes the stick and reads the duck's sprite and kinematic body
 * position. The duck has walk sprites and movement vectors for Up and Left only, three sprites
 * each, and moves 0.5 a physics step.
 */
using System.Linq;
using Prefabs.UI.Task_Panels.Arcade;
using Prefabs.UI.Task_Panels.Arcade.MadQuacks;
using UnityEngine;
using Xunit;
using static Tests.Fields;
using Stick = Prefabs.UI.Task_Panels.Arcade.ArcadeJoyStick_IO.StickDirection;

namespace Tests.Prefabs
{
    public class ArcadePanelTests
    {
        [Fact]
        public void MadQuacksTheDuckWalksTheWayTheJoystickIsPushedAndStopsWhenItIsLetGo()
        {
            using var kit = new PanelKit();
            var stick = kit.Rect("joystick");
            // Kept inactive until every field is set, so the components' enable-time code sees a
            // full setup.
            stick.gameObject.SetActive(false);
            var joystick = stick.gameObject.AddComponent<ArcadeJoyStick_IO>();
            foreach (var part in new[] { "uprightImage", "pushedJoystick", "eventZone" }) Set(joystick, part, kit.Image(part, stick));
            var angles = new Utilities.SerializableDictionary<Stick, int>();
            // Each direction's angle is 45 times its enum value, for example 90 for a value of 2.
            foreach (Stick d in System.Enum.GetValues(typeof(Stick))) angles[d] = 45 * (int)d;
            Set(joystick, "anglesInEachDirection", angles);
            var go = kit.Keep(Frames.Inactive("duck"));
            var body = go.AddComponent<Rigidbody2D>();
            body.isKinematic = true;
            var image = kit.Image("duck image", go.transform);
            var duck = go.AddComponent<MQPlayerController>();
            // Sprite names carry the direction and frame index, so the asserts can read which
            // frame is shown.
            Sprite[] Walk(string name) => Enumerable.Range(0, 3).Select(i => new Sprite { name = name + i }).ToArray();
            var sprites = new Utilities.SerializableDictionary<Stick, SpriteArray> { { Stick.Up, new SpriteArray(Walk("up")) }, { Stick.Left, new SpriteArray(Walk("left")) } };
            Set(duck, "joystick", joystick);
            Set(duck, "player", image);
            Set(duck, "playerRigidbody", body);
            Set(duck, "playerSpritesInDirections", sprites);
            Set(duck, "VectorInDirections", new Utilities.SerializableDictionary<Stick, Vector2> { { Stick.Up, Vector2.up }, { Stick.Left, Vector2.left } });
            Set(duck, "moveSpeed", 0.5f);
            stick.gameObject.SetActive(true);
            go.SetActive(true);
            // Before any push the duck shows the up walk's middle frame, up1.
            Assert.Equal("up1", image.sprite.name);

            // Pushed up, the duck turns up and walks half a unit a physics step; let go it stops.
            joystick.PushJoystick(Stick.Up);
            Assert.Equal("up0", image.sprite.name);
            EngineLoop.Run(5);
            // A y above 0.9 means at least two steps of 0.5 went through in five frames, with no
            // drift on x.
            Assert.True(body.position.y > 0.9f);
            Assert.Equal(0f, body.position.x);
            joystick.PushJoystick(Stick.None);
            var stopped = body.position;
            EngineLoop.Run(5);
            // With the stick let go, the body stays exactly where it stopped.
            Assert.Equal(stopped, body.position);

            // Pushed left, it walks left.
            joystick.PushJoystick(Stick.Left);
            EngineLoop.Run(5);
            Assert.True(body.position.x < -0.9f);
            kit.NoErrors();
        }
    }
}
