/*
 * Implements the Ninja role's kill. It builds a list of candidate victims from AllPlayers that
 * excludes the owner and Marshall roles, and OnKillClickNew murders the nearest of them and snaps
 * the owner beside the body. Start and OnStartRound fill ninjaEntities and set killTimer from the
 * kill cooldown option, and each round also drops dead entries. Update drives the kill button
 * cooldown while the Ninja is alive.
 */
using System.Linq;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.GameManagers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Classic {
    [Preserve]
    [RegisterRole(RoleType.Ninja)]
    public partial class Ninja : Duck {
        public override string Name => "Ninja";
        public override string SpotlightText => "KILL! SNEAK! KILL!";

        public override bool HasSpotlightOverride => false;
        public override int Difficulty => 5;

        public override void Start() {
            base.Start();
            // Each pass draws a random index below i from the full player array, so later passes
            // draw only from earlier players and one player can be added more than once.
            for (var i = AllPlayers.Count; i > 0; i--)
            {
                PlayableEntity selectedEntity = AllPlayers.ToArray()[UnityEngine.Random.RandomRange(0, i)];
                if (selectedEntity == OwnerEntity || selectedEntity.Role is Marshall) continue;
                ninjaEntities.Add(selectedEntity);
            }
            // A living Ninja sets killTimerTarget to the kill cooldown option and starts killTimer
            // at that value.
            if (IsAlive)
            {
                if (Ninjas.Contains(PlayerControl.LocalPlayer.PlayerId))
                {
                    killTimerTarget = GameHandler.Instance.SettingsHandler.GetCurrentGameOptions().GetFloat(FloatOptionNames.KillCooldown);
                }
                else
                {
                    killTimerTarget = GameHandler.Instance.SettingsHandler.GetCurrentGameOptions().GetFloat(FloatOptionNames.KillCooldown);
                }
                killTimer = killTimerTarget;
            }
        }

        public override void OnStartRound() {
            for (var i = AllPlayers.Count; i > 0; i--)
            {
                // New entries are added to the list kept from earlier rounds before dead entries
                // are pruned, so the list grows across rounds.
                PlayableEntity selectedEntity = AllPlayers.ToArray()[UnityEngine.Random.RandomRange(0, i)];
                if (selectedEntity == OwnerEntity || selectedEntity.Role is Marshall) continue;
                ninjaEntities.Add(selectedEntity);
            }
            GameConstants.Initialize();
            // killTimer goes back to the kill cooldown option, while killTimerTarget keeps the
            // value set in Start.
            killTimer = GameHandler.Instance.SettingsHandler.GetCurrentGameOptions().GetFloat(FloatOptionNames.KillCooldown);
            ninjaEntities = ninjaEntities.Where(x => x.IsAlive).ToList();
        }

        private void OnKillClickNew() {
            // Nothing happens while dead, with no players, or while the kill button is cooling
            // down.
            if (!IsAlive || AllPlayers.Count <= 0) {
                return;
            }

            if (KillButton.isCoolingDown) {
                return;
            }

            // If the local player's id is in AllJesterPlayers the owner itself is the candidate;
            // otherwise the nearest qualifying entity in ninjaEntities is chosen and also stored
            // in killButtonTarget.
            PlayableEntity player = AllJesterPlayers.Contains(PlayerControl.LocalPlayer.PlayerId) ? OwnerEntity :
                killButtonTarget = PlayerUtilities.GetClosestEntity(x => x != OwnerEntity && x != null && PlayerManager.Instance.GetModdedPlayerById(OwnerEntity.ClosestPlayer) != x && PlayerUtilities.UseTarget(x) && IsAlive, ninjaEntities);

            if (player == null) {
                return;
            }

            // A Ninja target is refused, except that when AllJesterPlayers has more than one entry
            // only the owner is refused.
            if (player.Role is Ninja && (AllJesterPlayers.Count > 1 ? player == OwnerEntity : true)) {
                return;
            }

            // Kill
            KillButton.isCoolingDown = true;

            // Integer Random.Range excludes its maximum, so the extra delay is 15–19 when the kill
            // cooldown is over 20 and 10–14 otherwise; a killTimer of 25 gives a cooldown of 40 to
            // 44.
            int shootDownTime = GameManager.Instance.LogicOptions.GetCurrentBaseGameOptions().KillCooldown > 20 ? 15 : 10;
            KillButton.SetCooldown(((killTimer + Random.Range(shootDownTime, shootDownTime + 5))));
            OwnerEntity.Player.CmdCheckMurder(player.Player);
            Vector3 position = player.Player.transform.position;
            // The owner is snapped 0.2 units above the victim's position, read before the snap,
            // and that position is replicated with the victim's id.
            OwnerEntity.Player.NetTransform.SnapTo(new Vector2(position.x, position.y + 0.2f));
            PlayerManager.Instance.SendNinjaReplication(player.Player.PlayerId, position);
            killTimer = killTimerTarget;
        }

        public override void Update() {
            base.Update();

            if (IsAlive) {
                UpdateKillButtonCooldown();
            }
        }
    }
}
