/*
 * Stores an account with a balance of 120 and a second wallet entry of 7, starts the host to the
 * menu scene, and checks that the balance manager read the PAX balance. It then opens the
 * customization panel and reads its currency counters' texts through reflection. LeaveTheRoom runs
 * in finally, so a failed assert does not leave the host in the room.
 */
using Handlers.CommonHandlers.UIHandlers;
using Host;
using Objects;
using Managers;
using Xunit;
using static Tests.HostRun;

namespace Tests.Progress
{
    /// <summary>The wallet read at the start and shown where the menu's currency counters read it.</summary>
    public class WalletTests
    {
        [Fact]
        public void TheStartReadsTheWalletAndTheCustomizationPanelsCountersShowItsBalances()
        {
            try
            {
                ProgressStart.Account(120).Wallets["PAXEVENT"] = 7;
                HostRun.StartToTheMenuScene();
                Assert.True(MainManager.I.balanceManager.hasBalance);
                Assert.Equal(120, MainManager.I.balanceManager.GetBalance("PAX", WalletType.BALANCE));

                Click(StartSettings.MenuButtons["Customize"]);
                var counters = (CurrencyCustomizationHandler[])Fields.Get(GlobalPanelsHandler.Instance.CustomizationPanel, "currencyHandlers");
                Assert.Equal(new[] { "120", "7" }, System.Array.ConvertAll(counters, counter => counter.currencyText.text));
            }
            finally { HostRun.LeaveTheRoom(); }
        }
    }
}
