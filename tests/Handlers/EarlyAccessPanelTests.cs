using System;
using Handlers.CommonHandlers.UIHandlers;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.Handlers
{
    public class EarlyAccessPanelTests
    {
        [Fact]
        public void BuyingEarlyAccessClaimsItClosesThePanelRefreshesTheBattlePassAndUpdatesTheShopPopup()
        {
            var panels = UIParts.Prefab<GlobalPanelsHandler>("Global Panels");
            foreach (string part in new[] { "CustomizationPanel", "ClientSettingsPanel", "adminPanel", "battlePassPanel", "playerReportingPanel", "popupGlyph" })
                Object.DestroyImmediate(((Component)Fields.Get(panels, part)).gameObject);
            panels.gameObject.SetActive(true);
            panels.SetShopPopup(true, "THANK YOU", "YOUR PURCHASE IS BEING PROCESSED.");
            ServerSettings.UserPurchaseRequestPending = true;
            int refreshed = 0;
            Action refresh = () => refreshed++;
            UIEventHandler.OnBattlepassRefresh += refresh;
            EarlyAccessPanel panel = panels.EarlyAccessPanel;
            try
            {
                using (var backend = new LocalBackend())
                {
                    panel.PurchaseEarlyAccess();
                    var (path, body) = backend.Answer("{\"resultsCoins\":5,\"resultsGems\":2}");
                    Assert.Equal("/unlockables/claim", path);
                    Assert.Contains("\"EarlyAccess\"", body);
                    Assert.True(ServicesBackend.RunUntil(() => !panel.gameObject.activeSelf));
                }

                Assert.Equal(1, refreshed);
                Assert.Equal("PLEASE WAIT", ((TMP_Text)Fields.Get(panels, "popupHeader")).text);
                Assert.False(NetworkingRequestHandler.Instance.CheckIfPackageAvailable("EarlyAccess"));
            }
            finally
            {
                UIEventHandler.OnBattlepassRefresh -= refresh;
                ServerSettings.UserPurchaseRequestPending = false;
                NetworkingRequestHandler.Instance.claimedPackages.Remove("EarlyAccess");
            }
        }
    }
}
