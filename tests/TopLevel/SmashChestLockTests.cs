/*
 * Builds a SmashChestLock panel whose object carries a trigger collider, with a kinematic rock
 * holding a 20 by 20 box and three lock sprites paired with three offsets. On opening, the lock
 * must show its first sprite, the rock must sit at (0, -170) and the mask must be hidden. Moving
 * the rock onto the panel cracks the lock to its second sprite and offset without sending a
 * command. Three seconds later the lock shows its third sprite, exactly one successful OpenChest
 * command reaches the local player's CommandRequested, and the panel closes.
 */
using System.Collections.Generic;
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class SmashChestLockTests
    {
        [Fact]
        public void TheRockHittingTheLockBreaksItAndTheBrokenLockOpensTheChestAndClosesThePanel()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<SmashChestLock>(out var go);
            // The panel's own trigger collider is what the rock has to overlap to crack the lock.
            go.AddComponent<BoxCollider2D>().isTrigger = true;
            var rock = kit.Add<Rigidbody2D>("rock", go.transform);
            // A kinematic rock is moved only by setting its position, as the test does below.
            rock.bodyType = RigidbodyType2D.Kinematic;
            rock.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(20, 20);
            var sprites = new[] { new Sprite(), new Sprite(), new Sprite() };
            var offsets = new[] { new Vector3(0, 10), new Vector3(0, 20), new Vector3(0, 30) };
            Set(panel, "rock", rock);
            Set(panel, "lockImage", kit.Image("lock", go.transform));
            Set(panel, "lockSprites", sprites);
            Set(panel, "lockOffsets", offsets);
            Set(panel, "backgroundImage", kit.Image("background", go.transform));
            Set(panel, "backgroundSprites", new[] { new Sprite() });
            Set(panel, "sfx", kit.Add<SfxGroup>("sfx", go.transform));
            Set(panel, "birds", new UnityEngine.UI.Image[0]);
            Parts.Fill(panel);
            var commands = new List<object>();
            // The handler is kept in a variable so that finally removes this very subscription
            // from the shared local player.
            System.Action<object> heard = commands.Add;
            LobbyPlayerBase.localPlayer.CommandRequested += heard;
            try
            {
                go.SetActive(true);
                // One frame after waking lets the panel set the lock sprite and place the rock
                // before the checks.
                EngineLoop.RunFrame();
                var lockImage = (UnityEngine.UI.Image)Get(panel, "lockImage");
                Assert.Same(sprites[0], lockImage.sprite);
                // Opening puts the rock at (0, -170), whatever its position before.
                Assert.Equal(new Vector3(0, -170), rock.transform.localPosition);
                Assert.False(((GameObject)Get(panel, "mask")).activeSelf);

                // The thrown rock reaches the lock: one crack.
                rock.transform.localPosition = Vector3.zero;
                // A tenth of a second gives the overlap time to register as a hit.
                Frames.Wait(0.1f);
                Assert.Same(sprites[1], lockImage.sprite);
                Assert.Equal(offsets[1], lockImage.rectTransform.localPosition);
                // A single crack must not yet ask to open the chest.
                Assert.Empty(commands);

                // Left alone, the cracked lock gives way after three seconds.
                Frames.Wait(3.1f);
                Assert.Same(sprites[2], lockImage.sprite);
                // Single fails unless exactly one command was heard, and it must be a successful
                // OpenChest.
                Assert.True(Assert.IsType<LobbyCommands.OpenChest>(commands.Single()).Success);
                Assert.False(go.activeSelf);
                kit.NoErrors();
            }
            finally
            {
                LobbyPlayerBase.localPlayer.CommandRequested -= heard;
            }
        }
    }
}
