using Assets.Scripts.Objects.PlayerRoles.Classic;
using Assets.CoreScripts;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Xunit;
using static Tests.Fields;

namespace Tests.Roles
{
    public class EsperDuckTests
    {
        [Fact]
        public void ADealtEspersButtonEntrancesThePlayerInReachReadingWhereItWasThenAPressEndsTheTrance()
        {
            using var stage = new RoleStage("esper-room", 2);
            var esper = stage.DealRoles<EsperDuck>(RoleType.EsperDuck, RoleType.Goose, RoleType.Goose);
            var telepathy = (UICooldownButton)Get(esper, "telepathicButton");
            var sabotage = (UIButton)Get(esper, "sabotageButton");
            Assert.True(sabotage.Interactable);

            // The round starts as a duck's does: its sabotage cools down.
            stage.StartRound();
            Assert.False(sabotage.Interactable);

            // No one in reach: no trance.
            stage.Place(0, 10, 20);
            RoleStage.Press(telepathy);
            Assert.Null(PlayerManager.Instance.TranceTarget);

            // The goose in reach came from the kitchen: the esper entrances it and reads that.
            Set(stage.Players[1], "previousRoom", "Kitchen");
            stage.Place(0, 1, 20);
            RoleStage.Press(telepathy);
            Assert.Equal(stage.Players[1].UserID, PlayerManager.Instance.TranceTarget);
            Assert.Equal("Kitchen", esper.previousRoom);

            // A second press ends the trance; both are logged as the ability's procedure.
            RoleStage.Press(telepathy);
            Assert.Null(PlayerManager.Instance.TranceTarget);
            var log = NetworkManager.Instance.GetNetworkInteractionInstance().Log;
            Assert.Equal(ProcedureData.ProcedureEventType.Activated, log[^2].data.eventType);
            Assert.Equal(ProcedureData.ProcedureEventType.Deactivated, log[^1].data.eventType);
            Assert.Empty(stage.Errors);
        }
    }
}
