/*
 * Implements the Pelican role, a ClassicRole that wins only when the winning role is Pelican and
 * that adds an Eat button beside the kill button. On the local player's turn, OnStartRound shows
 * Eat only while the kill button exists and is not interactive. OnEatClick moves the Pelican onto
 * its target, re-enables the kill button, raises the Eat cooldown multiplier and applies an effect
 * chosen by the target's role. ReactivateKillButton is shared by OnEatClick and OnDeath to switch
 * the kill button on or off. Each eat is recorded in EventRecordManager with whether the target
 * counted as an impostor.
 */
using Managers;
using Managers.GameManagers;
using Managers.PlayerManagers;
using Photon.Pun;
using Photon.Realtime;
using System.Linq;
using UnityEngine;
using UnityEngine.Scripting;
using Handlers;
using Photon;
using Objects.PlayerRoles;
using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace Objects.PlayerRoles.Classic
{
    [Preserve]
    [RegisterRole(RoleType.Pelican)]
    public partial class Pelican : ClassicRole
    {
         // buttons
        private UICooldownButton eatButton;

        public override string Name => "Pelican Reincarnated";

        public override string SpotlightText => "Kill and Eat others to alter the time.\nUse Eat to reenter the game with the" +
                                                "\nspecific role of the player you just killed.";

        public override Color Color => Color.red;

        public override bool CanVote => false;

        protected override bool CanVent => false;

        protected override bool CanUseSecretPassageways => false;

        public override bool CanSeeInDark => false;

        public override bool TasksAreFake => true;

        public override bool CanHaveSpecialTasks => true;

        public override ESoundSFX IntroSound => default;

        public override string TeamName => "TEAM PELICAN";

        public override string EjectionText => "IS THE NEW PELICAN";

        public override int Difficulty => 1;

        public override bool DidWin(RoleType winnerRole)
        {
            return winnerRole == RoleType.Pelican;
        }

        public override void Start()
        {
            base.Start();
            // A copy of the pelican button template; a cooldown of 10 is started and then set as
            // the button's cooldown length.
            eatButton = Instantiate(gameOptionManager.UIGameSettings.roleGameSetting.pelicanButton, uichat.pnlParent);
            eatButton.gameObject.SetActive(true);
            eatButton.ChangeSprite(VisualResourcesManager.GetSprite("PelicanEat"));
            eatButton.OnClick.AddListener(OnEatClick);
            eatButton.ActivateCoolDown(10);
            eatButton.ChangeCooldown(10);
            // The copy of the template is clickable once its cooldown is over.
            eatButton.Interactivity = true;
        }

        /// <summary>
        /// Enabling sets both the kill button's Interactivity and CanAddKillCooldown to true, while
        /// disabling clears only Interactivity and leaves CanAddKillCooldown unchanged. With no
        /// kill button, nothing happens.
        /// </summary>
        public void ReactivateKillButton(bool enable)
        {
            if (playableEntity.PlayerGameComponent.PlayerKill.killButton != null && enable)
                playableEntity.PlayerGameComponent.PlayerKill.CanAddKillCooldown =
                    playableEntity.PlayerGameComponent.PlayerKill.killButton.Interactivity = enable;
            
            if (playableEntity.PlayerGameComponent.PlayerKill.killButton != null && !enable)
                playableEntity.PlayerGameComponent.PlayerKill.killButton.Interactivity = enable;
        }

        public override void OnStartRound()
        {
            eatButton.ResetCooldown();

            // The effect is cleared only if one was applied earlier.
            if (eatButton.lastEffect)
                eatButton.ClearEffect();
            
            // Eat is shown only on the local turn, only when a kill button exists, and only while
            // that button is not interactive.
            if (GameManager.Instance.IsLocalPlayersTurn() && 
                playableEntity.PlayerGameComponent.PlayerKill.killButton && 
                !playableEntity.PlayerGameComponent.PlayerKill.killButton.Interactivity)
            {
                eatButton.gameObject.SetActive(true);
                eatButton.ApplyEffect();
            }
        }

        private void OnEatClick()
        {
            var target = playableEntity.PlayerGameComponent.PlayerInteraction.Target;

            // No target, or the local player as target, ends the click before any sound, cooldown
            // or role change.
            if (target == null || target.Player.Get<string>(EPlayerProperty.PlayerId) ==
                PhotonNetwork.LocalPlayer.Get<string>(EPlayerProperty.PlayerId))
                return;

            
            // sfx
            var gameSceneAudioManager = AudioManager.Instance.GetGameSceneAudioManager();
            gameSceneAudioManager.UIManager.PlaySound(ESoundSFX.BeakCrunch, true, true);


            // hunger (increase cooldown)
            eatButton.DeactivateCoolDown();
            // Each eat adds 0.25 to the passive multiplier, so two eats raise it by 0.5 above its
            // starting value.
            eatButton.PassiveCoolDownMultiplier += .25f;


            // role
            var roleType = target.playerRoleTypeClassic;
            // Ids and the role value are read before the role changes below, so the switch acts on
            // the target's role at the moment of the eat.
            var targetId = target.Player.Get<string>(EPlayerProperty.PlayerId);
            var localId = PhotonNetwork.LocalPlayer.Get<string>(EPlayerProperty.PlayerId);
            // Living ids are captured now and used later inside the Nun callback.
            var nonDeadPlayerIds = GameManager.Instance.GetLivingPlayerIds();

            Debug.Log("Eating " + targetId);
            Debug.Log("DEBUG> " + roleType);


            // move and reset kill button
            playableEntity.transform.position = target.transform.position;

            // Runs after the move, so the Pelican's kill button is usable again at the target's
            // position.
            ReactivateKillButton(true);

            
            // adjust the role count
            if (targetId != localId)
                EndGameManager.Instance.localPlayerRoleBody.imposters = EndGameManager.Instance.localPlayerRoleBody.imposters - 1;


            // check if eat target is imp
            var isImpostor = target.Role == RoleType.Impostor ||
                             GameManager.Instance.GetPlayerRole(target).CanUseSecretPassageways() ||
                             GameManager.Instance.GetPlayerRole(target).CanVent();


            // Most branches pass their work to OnEatRole as a callback, while Justice and Clergy
            // act directly.
            switch (roleType)
            {
                case RoleType.Fugitive:
                case RoleType.Impostor:
                case RoleType.Bagel:
                case RoleType.Ghost:
                    OnEatRole(() =>
                    {
                        // The target becomes an Aristocrat with its reincarnated flag cleared and
                        // gets a Pity aura on its own client.
                        target.Player.SetCustomProperties(new Hashtable { { EPlayerProperty.PlayerRoleTypeClassic, RoleType.Aristocrat }, { EPlayerProperty.PlayerReincarnated, false } });

                        stateMediator.RpcToSender(targetId, "SetAura", "Pity!");
                        
                        // Fugitive and Impostor bring the imposters count back up and announce
                        // guilt; Bagel and Ghost get the punishment message instead.
                        if (roleType != RoleType.Bagel && roleType != RoleType.Ghost)
                        {
                            stateMediator.RpcToAll("INHERIT", "ChatAlert", Name + " is so guilty! They killed an innocent with no remorse!");
                            EndGameManager.Instance.localPlayerRoleBody.imposters = EndGameManager.Instance.localPlayerRoleBody.imposters + 1;
                        }
                        else
                            stateMediator.RpcToAll("INHERIT", "ChatAlert", Name + " punishes the Consequences!!");

                        // Runs after either message, so every role in this case reports the
                        // condition violation for the local player.
                        EConditionKill.ConditionViolatedLocalPlayer();
                    });
                    break;
                case RoleType.Justice:
                    // Eating a Justice changes the Pelican's own role to Ghost rather than the
                    // target's, and sets the emergency button cooldown to 15.
                    playableEntity.Player.SetCustomProperties(new Hashtable { { EPlayerProperty.PlayerRoleTypeClassic, RoleType.Ghost } });
                    emergencyButton.ChangeCooldown(15);
                    emergencyButton.ClearEffect();
                    stateMediator.RpcToAll("INHERIT", "ChatAlert", Name + " was the Angel of Justice!");
                    break;
                case RoleType.Nun:
                    OnEatRole(() =>
                    {
                        // confess to the Nun
                        stateMediator.RpcToSender(targetId, "AURoleManualConfess", string.Empty);

                        // check if there is other killers
                        var hasOtherKiller = false;
                        // Stops at the first other living player whose role can use secret
                        // passageways, can vent or is a Thief; only then is the Nun's client told
                        // to take a random task.
                        foreach (var id in nonDeadPlayerIds)
                            if (id != localId)
                            {
                                var targetsRole = GameManager.Instance.GetPlayerRole(id);
                                if (targetsRole.CanUseSecretPassageways() || targetsRole.CanVent() ||
                                    targetsRole.Role == RoleType.Thief)
                                {
                                    hasOtherKiller = true;
                                    break;
                                }
                            }

                        // receive random task if above condition fulfilled
                        if (hasOtherKiller)
                            stateMediator.RpcToSender(targetId, "ReceiveRandomTask", string.Empty);
                    });
                    break;
                case RoleType.Clergy:
                    // find a player to OnBeingConverted
                    if (!playableEntity.PlayerGameComponent.PlayerMovement.PlayerBeingHelieumed &&
                        !target.isDead)
                    {
                        // Only when the Pelican is not heliumed and the target is alive is the
                        // target's client asked to run OnBeingConverted, with the Pelican's id as
                        // the argument.
                        stateMediator.RpcToSender(target.Player.playerId,
                            nameof(ConvertOnApproach.OnBeingConverted), PhotonNetwork.LocalPlayer.Get<string>(EPlayerProperty.PlayerId));
                    }
                    break;
                case RoleType.None:
                    OnEatRole(() =>
                    {
                        // Writes both the enum and its string name, so the two role properties
                        // name the same role.
                        const RoleType defaultRoleType = RoleType.Aristocrat;
                        target.Player.SetCustomProperties(new Hashtable { { EPlayerProperty.PlayerRoleTypeClassic, defaultRoleType } });
                        target.Player.SetCustomProperties(new Hashtable { { EPlayerProperty.PlayerRoleTypeLiteral, defaultRoleType.ToString() } });
                    });
                    break;
                default:
                    // Any other role falls back to making the target an Aristocrat and logs a
                    // warning.
                    OnEatRole(() =>
                    {
                        target.Player.SetCustomProperties(new Hashtable { { EPlayerProperty.PlayerRoleTypeClassic, RoleType.Aristocrat } });
                    });
                    Debug.LogWarning("Unimplemented Pelican role!");
                    break;
            }

            // Records the eat with the impostor flag computed before the switch.
            EventRecordManager.Instance.UpdateRoleCount(isImpostor, false, "ate " + targetId, isLocal: true);
            
            eatButton.ClearEffect();
        }

        private int CooldownAdjustment()
        {
            // Counts the players within 5 units of the local player who are alive, are not the
            // local player, and are Pelicans by playerReference. The local id is testingPlayerId
            // when the client is not connected to a game server. Example: Pelicans at distances 3
            // and 4 and one at 6 give 2.
            var value = PlayerManager.Instance.PlayersInGameDictionary.Where(x => !x.Value.isDead &&
                                                                                  x.Value.Player.Get<string>(
                                                                                      EPlayerProperty.PlayerId) !=
                                                                                  (PhotonNetwork
                                                                                       .NetworkClientState ==
                                                                                   ClientState.ConnectedToGameServer
                                                                                      ? PhotonNetwork.LocalPlayer
                                                                                          .Get<string>(EPlayerProperty
                                                                                              .PlayerId)
                                                                                      : PlayerManager.Instance
                                                                                          .testingPlayerId) &&
                                                                                  Vector3.Distance(
                                                                                      x.Value.transform.position,
                                                                                      GameManager.Instance
                                                                                          .playerReference[
                                                                                              PhotonNetwork
                                                                                                  .NetworkClientState ==
                                                                                              ClientState
                                                                                                  .ConnectedToGameServer
                                                                                                  ? PhotonNetwork
                                                                                                      .LocalPlayer
                                                                                                      .Get<string>(
                                                                                                          EPlayerProperty
                                                                                                              .PlayerId)
                                                                                                  : PlayerManager
                                                                                                      .Instance
                                                                                                      .testingPlayerId]
                                                                                          .transform.position) <= 5)
                .Select(x => x.Key.UserId).ToList();

            int adjustment = 0;
            foreach (string key in value)
            {
                if (GameManager.Instance.playerReference[key].playerRoleTypeClassic == RoleType.Pelican)
                    ++adjustment;
            }

            return adjustment;
        }
        
        public override void OnDeath(EDeathReason reason)
        {
            // Base death handling runs first, then the kill button is made non-interactive.
            base.OnDeath(reason);
            ReactivateKillButton(false);
        }
    }
}
