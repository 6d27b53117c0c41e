/*
 * Sets up a local player and, at x = 50, a decontamination room. The room has a DeconHandler, one
 * door collider, a trigger collider and a DeconTrigger pointing at the handler. With the player in
 * the basement, moving the room onto the player takes staminaDeconConsumption from the player's
 * stamina within 0.1 s. The same move opens the door and decon animators and posts a system chat
 * message. With adminPreventAction set, re-enabling the room leaves canDecontaminate false and the
 * door shut. The finally block clears the shared chat lists and destroys the room.
 */
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;
using Photon.Pun;
using TMPro;
using UnityEngine;
using Utilities;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    /// <summary>The decontamination room (DeconHandler and its trigger DeconTrigger) in the basement.</summary>
    public class DeconTests
    {
        [Fact]
        public void TheLocalPlayerWalkingInChargesStaminaAndStartsTheDecontaminationUnlessAnAdminHoldsActionsBack()
        {
            using var stage = new LocalPlayerStage("decon-room");
            var game = stage.Game;
            GameObject go = stage.Player.gameObject;
            GameObject room = Frames.Inactive("decon");
            // Starting at x = 50 keeps the trigger off the player, and the door is still closed
            // two frames after enabling.
            room.transform.position = new Vector3(50f, 0f, 0f);
            var handler = Parts.Fill(room.AddComponent<DeconHandler>());
            Set(handler, "doorColliders", new Collider2D[] { Parts.Child(handler, "door").AddComponent<BoxCollider2D>() });
            room.AddComponent<BoxCollider2D>().isTrigger = true;
            Set(room.AddComponent<DeconTrigger>(), "handler", handler);
            using var errors = new Faults();
            try
            {
                // The player's dimension is set to Basement before the room is enabled.
                stage.Player.CurrentMapDimension = EMapDimension.Basement;
                room.SetActive(true);
                float stamina = PlayerStatus.Instance.stamina;
                var door = (Animator)Get(handler, "doorAnimator");
                EngineLoop.Run(2);
                Assert.False(door.GetBool("Open"));

                // The player walks in (the room comes to where the player stands).
                room.transform.position = go.transform.position;
                Frames.Wait(0.1f);
                // The drop is exactly one staminaDeconConsumption from the value read before
                // entry.
                Assert.Equal(stamina - game.configData.staminaDeconConsumption, PlayerStatus.Instance.stamina);
                Assert.True(door.GetBool("Open"));
                Assert.True(((Animator)Get(handler, "deconAnimator")).GetBool("Open"));
                Assert.NotEmpty(Chat.instance.systemMessages);

                // Turning the room off and on reruns its enable with the admin flag set.
                game.adminPreventAction = true;
                room.SetActive(false);
                room.SetActive(true);
                Assert.False(handler.canDecontaminate);
                Assert.False(door.GetBool("Open"));
                // (The bare player logs its own missing parts; the room's scripts log nothing.)
                Assert.DoesNotContain(errors, e => e.Contains("Decon"));
            }
            finally
            {
                // Chat.instance is shared, so its messages and logs are cleared for later tests.
                Chat.instance.systemMessages.Clear();
                Chat.instance.logs.Clear();
                Object.DestroyImmediate(room);
            }
        }
    }
}
