/*
 * Implements the Professional role, a Duck variant that can vent. At the start of each round it
 * builds a list of entities the local player may witness. The list joins every dead player whose
 * reported id is the local player with at most one living player within 40 units, chosen at
 * random. Each dead entry produces a whisper naming the victim's role, the victim and the killer.
 * Each living entry produces a message picked by a chain of position and role checks, sent to the
 * local client as an initiateMessage.
 */
using Handlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.GameManagers;
using Managers.PlayerManagers;
using Photon.Pun;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Classic
{
    [Preserve]
    [RegisterRole(RoleType.Professional)]
    public class Professional : Duck
    {
        // params
        private float killCoolDownFactor;

        public override string Name => "Professional";

        public override string SpotlightText => "Pay the kill button fee to kill, but lesser for each player killed this round.\nAlso, you have a 33% chance to witness others' kills and deaths.";

        public override bool HasSpotlightOverride => false;

        /// <summary>
        /// Overrides the Duck setting so this role can vent.
        /// </summary>
        protected override bool CanVent => true;

        public override Color Color => new Color(0.26f, 0f, 0.51f);

        public override int Difficulty => 1;

        public override void OnStartRound()
        {
            // the cooldown resets per new round
            killCoolDownFactor = 1;
            // The first query maps each dead player reported by the local player to its role
            // owner's entity. The second shuffles the living players within 40 units and keeps
            // one, or none if nobody is in range. Union drops duplicates, and the Where below
            // checks each entry again.
            PlayableEntity[] list = (from p in GameManager.Instance.playerEntities
                                                where p.isDead && p.Player.Get<string>(EPlayerProperty.PlayerReportedId) ==
                                                       PhotonNetwork.LocalPlayer.Get<string>(EPlayerProperty.PlayerId)
                                                select p.PlayerRole.role.Player.Get<string>(EPlayerProperty.PlayerId)
                                                into id
                                                select GameManager.Instance.GetPlayerEntity(id)).Union((from p in
                                                                                                        GameManager.Instance
                                                                                                            .playerEntities
                                                                                                        where !p.isDead &&
                                                                                                               Vector3.Distance(
                                                                                                                   p.transform
                                                                                                                       .position,
                                                                                                                   GameManager
                                                                                                                       .Instance
                                                                                                                       .GetLocalPlayerEntity()
                                                                                                                       .transform
                                                                                                                       .position) <=
                                                                                                               40f
                                                                                                        select p.PlayerRole
                                                                                                            .role
                                                                                                            .Player
                                                                                                            .Get<string>(EPlayerProperty.PlayerId)
                                                                                                        into id
                                                                                                        select GameManager
                                                                                                            .Instance
                                                                                                            .GetPlayerEntity(
                                                                                                                id))
                                                                                                   .OrderBy(x =>
                                                                                                   {
                                                                                                       // One shared generator supplies every sort key, so the
                                                                                                       // keys differ between elements.
                                                                                                       return UnityEngine.Random.value;
                                                                                                   }).Take(1)).Where(a =>
                {
                    // A dead entry stays only if its role owner's reported id is the local player;
                    // a living entry stays only within 40 units.
                    if (a.isDead)
                    {
                        if (a.PlayerRole.role.Player.Get<string>(EPlayerProperty.PlayerReportedId) ==
                            PhotonNetwork.LocalPlayer.Get<string>(EPlayerProperty.PlayerId))
                            return true;
                    }
                    else if (Vector3.Distance(a.transform.position, GameManager.Instance
                        .GetLocalPlayerEntity().transform.position) <= 40f)
                        return true;

                    return false;
                }).ToArray();
            foreach (var playableEntity in list)
            {
                if (playableEntity.isDead)
                {
                    // Gets the color for the victim's role, used as the color tag in the whisper.
                    var literal = AURole.RoleTypeToHtmlColor(playableEntity.playerRoleTypeClassic);
                    // Takes the killer id from this entity's data and bolds the killer's name;
                    // First assumes the entity passes the same dead and reported filter it passed
                    // above.
                    var claim = (
                            from c in list
                            where c == playableEntity && c.isDead && c.PlayerRole.role.Player.Get<string>(EPlayerProperty.PlayerReportedId) ==
                                PhotonNetwork.LocalPlayer.Get<string>(EPlayerProperty.PlayerId)
                            select c.Data.KillerId
                                into id
                            select string.Concat("<b>", ColorExtension.Bold(GameManager.Instance.GetPlayerEntity(id).Player
                                .Get<string>(EPlayerProperty.PlayerName)), "</b>")).First();


                    Debug.LogWarning("ROLE " + playableEntity.Role + " " + playableEntity.Player.playerName);


                    var victim = string.Concat("<b>",
                        ColorExtension.Bold(playableEntity.PlayerRole.role.Player
                            .Get<string>(EPlayerProperty.PlayerName)), "</b>");
                    // Whispers to the local client only, for example: The <colored role> <victim>
                    // was killed by <killer>!
                    stateMediator.RpcToSender(PhotonNetwork.LocalPlayer.Get<string>(EPlayerProperty.PlayerId),
                        "ChatWhisper",
                        string.Concat("The ", ColorExtension.Bold(PlayerManager.Instance.GetColorString(literal)),
                            ColorExtension.Bold(playableEntity.GetRoleTypeLiteral()), "</b> ",
                            victim + " was killed by " + claim + "!"));
                }
                else
                {
                    // Pairs the living entity's id with a message. The switch arms are tried in
                    // order and the first true one wins: a non-Frontlines player passing
                    // RollAChance(10u) gives ". . ." before any role check, and a Frontlines
                    // player within 3 units on both x and z also gives ". . .".
                    var data = new[]
                    {
                        playableEntity.Player.Get<string>(EPlayerProperty.PlayerId),
                        #pragma warning disable CS8509 // The switch expression does not handle all possible inputs (it is not exhaustive).
                        PhotonNetwork.LocalPlayer.Get<string>(EPlayerProperty.PlayerId) switch
                        {
                            var a when playableEntity.playableEntityPosition != EPlayableEntityPosition.Frontlines &&
                                       Utils.RollAChance(10u) => ". . .",
                            var a when playableEntity.playableEntityPosition == EPlayableEntityPosition.Frontlines &&
                                       (Math.Abs(playableEntity.transform.position.x -
                                                 GameManager.Instance.GetLocalPlayerEntity().transform.position.x) <
                                        3f &&
                                        Math.Abs(playableEntity.transform.position.z -
                                                 GameManager.Instance.GetLocalPlayerEntity().transform.position.z) <
                                        3f) => ". . .",
                            var a when playableEntity.isDead => playableEntity.deathQuote,
                            var a when playableEntity.Role == RoleType.Greedy =>
                                playableEntity.Player.Get<string>(EPlayerProperty.PlayerName) + " is Greedy.. Betraying Avarice..",
                            var a when playableEntity.Role == RoleType.Glitch =>
                                playableEntity.Player.Get<string>(EPlayerProperty.PlayerName) + " is Glitch.. A" +
                                playableEntity.Player.Get<int>(EPlayerProperty.PlayerProfilePicture) +
                                " asking about .. Sus. .",
                            var a when playableEntity.Role == RoleType.Merge =>
                                playableEntity.Player.Get<string>(EPlayerProperty.PlayerName) + " is Merge.. B" +
                                playableEntity.Player.Get<int>(EPlayerProperty.PlayerProfilePicture) +
                                " . . . Found something? . Sus. .",
                            var a when playableEntity.playableEntityPosition == EPlayableEntityPosition.Flanking =>
                                PlayerManager.Instance.GetRandomPlayerProfilePicture() + ",...",
                            var a when playableEntity.playableEntityPosition == EPlayableEntityPosition.Rear =>
                                "Attention: Fire in the Hole..",
                            _ => ". . .",
                        }
                        #pragma warning restore CS8509 // The switch expression does not handle all possible inputs (it is not exhaustive).
                    };
                    // The id and message are joined with ω and sent only to the local client.
                    stateMediator.RpcToSender(PhotonNetwork.LocalPlayer.Get<string>(EPlayerProperty.PlayerId),
                        "initiateMessage", string.Join("ω", data));
                }
            }
        }
    }
}
