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
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var mime = stage.DealRoles<Mime>(RoleType.Mime, RoleType.Goose);
                global::Managers.PlayerManager.Instance.Broadcast(ReplicationKeys.CooldownReplicationKey, "2.5", stage.Local.UserID);
                Assert.Equal(2.5f, (float)((UICooldownButton)Get(mime, "mimeButton")).DefaultCooldown);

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
            foreach (var player in stage.Players) Assert.False(player.PlayerGameComponent.PlayerMovement.PlayerBeingHelieumed);
            Assert.Empty(stage.Errors);
        }
    }
}
