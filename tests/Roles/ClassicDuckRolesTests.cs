/*
 * Tests of classic roles on a RoleStage, whose Players list puts the local player first, followed
 * by the number of other clients given. One test sets a German culture and checks that a cooldown
 * replicated as "2.5" is read as 2.5 by the mime and the morphling. One replicates a party's click
 * and checks that no player ends up helium'd. One has the professional's round start whisper who
 * killed each body it reported.
 */
using System.Globalization;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using Objects.PlayerRoles.Classic;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Roles
{
    public class ClassicDuckRolesTests
    {
        [Fact]
        public void TheMimeAndTheMorphlingReadAReplicatedCooldownAsItIsWrittenWhateverTheirCulture()
        {
            using var stage = new RoleStage("mime-room", 1);
            var culture = CultureInfo.CurrentCulture;
            // In de-DE the dot is a group separator, so a culture-dependent parse would read "2.5"
            // as 25.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var mime = stage.DealRoles<Mime>(RoleType.Mime, RoleType.Goose);
                // Broadcast takes a replication key, a value and the sender's user id.
                global::Managers.PlayerManager.Instance.Broadcast(ReplicationKeys.CooldownReplicationKey, "2.5", stage.Local.UserID);
                Assert.Equal(2.5f, (float)((UICooldownButton)Get(mime, "mimeButton")).DefaultCooldown);

                // The local player is dealt a second role; one frame lets it set up before the
                // broadcast.
                var morphling = stage.Deal<Morphling>(stage.Local, RoleType.Morphling);
                EngineLoop.RunFrame();
                global::Managers.PlayerManager.Instance.Broadcast(ReplicationKeys.CooldownReplicationKey, "2.5", stage.Local.UserID);
                Assert.Equal(2.5f, (float)((UICooldownButton)Get(morphling, "button")).DefaultCooldown);
            }
            finally { CultureInfo.CurrentCulture = culture; }
            Assert.Empty(stage.Errors);
        }

        [Fact]
        public void APartysClickReplicatedToAnotherClientHeliumsNoOneThere()
        {
            using var stage = new RoleStage("party-room", 2);
            stage.DealRoles<Goose>(RoleType.Goose, RoleType.Party, RoleType.Goose);
            stage.StartRound();

            // The party's click (its player id, "Click") reaches this client's copy of its role.
            global::Managers.PlayerManager.Instance.Broadcast(stage.Players[1].UserID, "Click");
            // Every player is checked, including the party.
            foreach (var player in stage.Players) Assert.False(player.PlayerGameComponent.PlayerMovement.PlayerBeingHelieumed);
            Assert.Empty(stage.Errors);
        }

        [Fact]
        public void AProfessionalsRoundStartNamesTheKillerOfEachBodyItReported()
        {
            using var stage = new RoleStage("professional-room", 3);
            stage.DealRoles<Professional>(RoleType.Professional, RoleType.Goose, RoleType.Goose, RoleType.Goose);
            // The other clients' names (the local player's is shared by later tests and stays as it is).
            string[] names = { "abe", "bea", "cid" };
            // i + 1 skips index 0, the local player, so abe, bea and cid are Players[1] to [3].
            for (int i = 0; i < names.Length; i++) stage.Players[i + 1].Player.playerProps.NickName = names[i];
            stage.Place(0, 100, 110, 120);
            stage.Game.StartGame();
            // Cid kills Abe, and Abe kills Bea before; the professional reported both bodies.
            stage.Players[1].Player.CmdCheckMurder(stage.Players[2].Player);
            stage.Players[3].Player.CmdCheckMurder(stage.Players[1].Player);
            // Marks bea (Players[2]) and abe (Players[1]) as reported by the local professional.
            foreach (var victim in new[] { stage.Players[1], stage.Players[2] })
                victim.Player.SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { EPlayerProperty.PlayerReportedId, stage.Local.UserID } });

            // The mediator is added before the round starts, so its Handled list records every
            // message sent from then on.
            var whispers = new GameObject("state").AddComponent<global::Managers.StateMediator>().Handled;
            stage.Game.OnRoundStartEvent(false);
            EngineLoop.RunFrame();
            // The whispers are read after two frames, not straight after the call.
            EngineLoop.RunFrame();
            var reports = whispers.FindAll(w => w.name == "ChatWhisper").ConvertAll(w => w.data);
            Assert.Equal(2, reports.Count);
            // EndsWith checks only the message's ending, including the doubled bold tags around
            // each name.
            Assert.Contains(reports, r => r.EndsWith("<b><b>abe</b></b> was killed by <b><b>cid</b></b>!"));
            Assert.Contains(reports, r => r.EndsWith("<b><b>bea</b></b> was killed by <b><b>abe</b></b>!"));
            Assert.Empty(stage.Errors);
        }
    }
}
