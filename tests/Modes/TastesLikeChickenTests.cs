using Handlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;
using Photon.Pun;
using Tests.Maps;
using Xunit;
using static Tests.Fields;

namespace Tests.Modes
{
    /// <summary>A Tastes Like Chicken game hosted by clicks from the start: its manager joins the match as the other modes' do.</summary>
    public class TastesLikeChickenTests
    {
        [Fact]
        public void ATastesLikeChickenGameHasItsSetupAndItsEventsModuleHearsTheServersSafeZone()
        {
            using var stage = new MapStage(EMap.GooseChapel, EGameMode.TastesLikeChicken);
            var mode = Assert.IsType<TastesLikeChickenManager>(GameModeHandler.currentGameMode);
            Assert.NotNull(mode.Setup);
            var server = (TastesLikeChickenEvents)Get(mode, "eventsModule");
            server.SendGameModeEvent(ETastesLikeChickenEvent.ENTER_SAFE_ZONE, RpcTarget.All);
            Assert.True(LocalPlayer.Entity.Movement.IsCausingSpeedDebuff);
            Assert.True(stage.Errors.Count == 0, string.Join("\n", stage.Errors));
        }
    }
}
