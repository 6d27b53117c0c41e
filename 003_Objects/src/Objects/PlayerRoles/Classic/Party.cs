/*
 * Implements the Party role, a Duck variant with a single Helium button. On the local player's
 * turn, OnStartRound resets the button and sets canUse if any other living player's role can vent
 * or use secret passageways. OnHeliumClick then picks a target and calls SetPlayerHeliumed with
 * RolePowerManipulated when canUse is set, or with Floating otherwise. SetPlayerHeliumed writes
 * the helium state into the target's network custom properties. A replicated Click reaches
 * OnHeliumClick only on the client that owns the photon view.
 */
using System.Collections;
using System.Collections.Generic;
using Managers;
using Managers.GameManagers;
using UnityEngine;
using Handlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using Photon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine.Scripting;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace Objects.PlayerRoles.Classic
{
    /// <summary>
    /// Party role. This role is similar to Duck as it cannot kill or call meetings.
    /// Buttons: Helium
    /// </summary>
    [Preserve]
    [RegisterRole(RoleType.Party)]
    public class Party : Duck
    {
        // visuals
        private UICooldownButton button;

        // params
        private bool canUse = false;

        public override string Name => "Party";

        public override string SpotlightText => "Fun part of the game is open to Party.\nUse Helium to support your mate with Superhuman ability.";

        public override int Difficulty => 0;

        public override bool HasSpotlightOverride => false;

        public override void Start()
        {
            base.Start();
            // A copy of the duck button template with the Helium sprite and a cooldown of 10 that
            // is set and started at once.
            button = Instantiate(gameOptionManager.UIGameSettings.roleGameSetting.duckButton, uichat.pnlParent);
            button.gameObject.SetActive(true);
            button.ChangeSprite(VisualResourcesManager.GetSprite("Helium"));
            button.ChangeCooldown(10);
            button.OnClick.AddListener(OnHeliumClick);
            button.ActivateCoolDown(10);
        }

        public override void OnStartRound()
        {
            // Cooldown and effect are reset on every client each round, before the turn check.
            button.ResetCooldown();
            button.ClearEffect();
            
            if (GameManager.Instance.IsLocalPlayersTurn() && !playableEntity.isDead)
            {
                button.ApplyEffect();
                // Cleared before the loop so it reflects only this round's living players; the |=
                // keeps it true once any one player matches.
                canUse = false;
                
                // Find non-dead player and check for synergy!
                foreach (var player in GameManager.Instance.GetLivingPlayerIds())
                    if (player != PhotonNetwork.LocalPlayer.Get<string>(EPlayerProperty.PlayerId))
                    {
                        var targetsRole = GameManager.Instance.GetPlayerRole(GameManager.Instance.GetPlayerEntity(player));
                        canUse |= targetsRole.CanUseSecretPassageways() || targetsRole.CanVent();
                    }
            }
        }

        public override void OnDestroy()
        {
            // The base cleanup runs first, then the instantiated button is destroyed if one was
            // created.
            base.OnDestroy();
            
            if (button != null)
                Destroy(button.gameObject);
        }

        public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
        {
            button.gameObject.SetActive(false);

            // Spectating counts as possible once any living player has a role other than None; if
            // there is no such player, the method returns before queuing the alert.
            bool canSpectate = false;
            foreach (var id in GameManager.Instance.GetLivingPlayerIds())
            {
                if (PlayerManager.Instance.GetPlayer(id).playerRoleTypeClassic == RoleType.None)
                    continue;

                canSpectate = true;
                break;
            }

            if (!canSpectate)
            {
                Debug.Log("Not spectating, don't spam");
                return;
            }

            // Queues a Whoop chat alert on the shared mediator list and processes the list at
            // once.
            stateMediator.predeterminedEvents.Add(("INHERIT", "ChatAlert",
                new List<string>() { "Whoop!"}));
            StateEvent.ProcessPredeterminedEvent(stateMediator);
        }

        /// <summary>
        /// Instantly turns another alive player into a helium level or floating.
        /// Make sure the target is not dead.
        /// </summary>
        public static void SetPlayerHeliumed(PlayableEntity player, EHeliumLevels heliumLevel)
        {
            // Example: Floating writes a helium distance of 0.5 and a speed of 1, and any other
            // level writes 20 for both. The current position and the level as an int are stored
            // too.
            player.Player.SetCustomProperties(new Hashtable
            {
                { EPlayerProperty.PlayerPosition, player.transform.position },
                { EPlayerProperty.PlayerHelium, true },
                { EPlayerProperty.PlayerHeliumLevel, (int)heliumLevel },
                { EPlayerProperty.PlayerHeliumDistance, heliumLevel == EHeliumLevels.Floating ? .5f : 20f },
                { EPlayerProperty.PlayerMovementSpeed, heliumLevel == EHeliumLevels.Floating ? 1f : 20f }
            });

            // OnHeliumClick checks this entity flag to skip a player who is already heliumed.
            player.PlayerGameComponent.PlayerMovement.PlayerBeingHelieumed = true;

            // Only the client whose id matches the target's registers the helium with
            // MeetingManager.
            if (PhotonNetwork.LocalPlayer.Get<string>(EPlayerProperty.PlayerId) ==
                player.Player.Get<string>(EPlayerProperty.PlayerId))
                MeetingManager.Instance.AddHelium(player);
        }

        public override void OnReplication(params string[] replicationData)
        {
            // The payload holds the player id first and the method name second.
            var playerId = replicationData[0];
            var method = replicationData[1];

            switch (method)
            {
                case "Click":
                    // The click is the holder's: only its client picks the target (another client would pick its own).
                    if (!photonView.IsMine) break;
                    Debug.Log("Party: " + Time.realtimeSinceStartup);
                    OnHeliumClick();
                    break;
            }
        }

        private void OnHeliumClick()
        {
            // Falls back to a random entity when nothing is targeted or the target is the local
            // player. That random pick can still be the local player or a dead player, and
            // IsOtherLivingPlayer rejects both.
            var player = playableEntity.PlayerGameComponent.PlayerInteraction.Target;

            if (player != null && player.Player.Get<string>(EPlayerProperty.PlayerId) ==
                PhotonNetwork.LocalPlayer.Get<string>(EPlayerProperty.PlayerId))
                player = null;
            
            if (player == null)
                player = GameManager.Instance.playerEntities[Random.Range(0, GameManager.Instance.playerEntities.Count)];

            if (!player.PlayerGameComponent.PlayerMovement.PlayerBeingHelieumed &&
                IsOtherLivingPlayer(player))
            {
                SetPlayerHeliumed(player, canUse ? 
                    EHeliumLevels.RolePowerManipulated : 
                    EHeliumLevels.Floating);
                
                stateMediator.RpcToSender(player.Player.Get<string>(EPlayerProperty.PlayerId),"Party", string.Empty);
            }
            else
                Debug.LogWarning("Player same as local!");

            // The cooldown restarts and the button turns non-interactive whether or not a player
            // was heliumed.
            button.ClearEffect();
            button.ActivateCoolDown(10);
            button.Interactivity = false;
        }

        private bool IsOtherLivingPlayer(PlayableEntity target)
        {
            // Uses testingPlayerId as the local id when the client is not connected to a game
            // server.
            var localId = PhotonNetwork.NetworkClientState == ClientState.ConnectedToGameServer
                ? PhotonNetwork.LocalPlayer.Get<string>(EPlayerProperty.PlayerId)
                : PlayerManager.Instance.testingPlayerId;

            // The target passes only if its id is still in the living-ids list after the local id
            // has been removed from it.
            var alives = GameManager.Instance.GetLivingPlayerIds();
            alives.Remove(localId);

            if (alives.Contains(target.Player.Get<string>(EPlayerProperty.PlayerId)))
                return true;
            return false;
        }
    }
}
