/*
 * Creates the global panels with several named parts destroyed and the shop popup hidden. A shop
 * error shows a popup whose button hides it, clears the pending purchase flag and runs the
 * callback. Fetching the shop only rewrites a processing popup that is already open: it reads
 * "PLEASE WAIT" while a purchase is pending and "REOPEN THE APP." otherwise. Known error strings
 * become player-facing messages, and any other string passes through unchanged.
 */
using Handlers.CommonHandlers.UIHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Handlers
{
    public class GlobalPanelsHandlerTests
    {
        /// <summary>The global panels as the scene holds them, with the shop popup (hidden) and its parts.</summary>
        private static GlobalPanelsHandler Panels()
        {
            var panels = UIParts.Prefab<GlobalPanelsHandler>("Global Panels");
            // These named parts are destroyed before activation, leaving the popup and its header
            // and button as the pieces the tests read.
            foreach (string part in new[] { "CustomizationPanel", "ClientSettingsPanel", "adminPanel", "EarlyAccessPanel", "battlePassPanel", "playerReportingPanel", "popupGlyph" })
                Object.DestroyImmediate(((Component)Fields.Get(panels, part)).gameObject);
            ((GameObject)Fields.Get(panels, "popup")).SetActive(false);
            panels.gameObject.SetActive(true);
            return panels;
        }

        [Fact]
        public void AShopErrorShowsItsPromptWhoseButtonHidesItClearsThePendingPurchaseAndCallsBack()
        {
            GlobalPanelsHandler panels = Panels();
            ServerSettings.UserPurchaseRequestPending = true;
            bool calledBack = false;

            panels.SetShopErrorPrompt("SERVER_DOWN", () => calledBack = true);

            // By the time the prompt shows, the handler has registered itself as Instance.
            Assert.Same(panels, GlobalPanelsHandler.Instance);
            Assert.True(panels.IsShopPopupActive());
            Assert.Equal("Oops, something went wrong.", ((TMP_Text)Fields.Get(panels, "popupHeader")).text);
            var button = (Button)Fields.Get(panels, "popupButton");
            Assert.True(button.gameObject.activeSelf);

            // OnSubmit invokes the button's onClick, the same path a click takes.
            button.OnSubmit(null);

            Assert.False(panels.IsShopPopupActive());
            Assert.False(ServerSettings.UserPurchaseRequestPending);
            Assert.True(calledBack);
        }

        [Fact]
        public void FetchingTheShopChangesOnlyAProcessingPopupToWaitWhileAPurchaseIsPending()
        {
            GlobalPanelsHandler panels = Panels();
            var header = (TMP_Text)Fields.Get(panels, "popupHeader");
            try
            {
                // With no popup open, fetching leaves it closed.
                panels.SetFetchShopPopup();
                Assert.False(panels.IsShopPopupActive());

                panels.SetShopPopup(true, "THANK YOU", "YOUR PURCHASE IS BEING PROCESSED.");
                ServerSettings.UserPurchaseRequestPending = true;
                // While a purchase is pending, the open processing popup becomes a wait message.
                panels.SetFetchShopPopup();
                Assert.Equal("PLEASE WAIT", header.text);

                panels.SetShopPopup(true, "THANK YOU", "YOUR PURCHASE IS BEING PROCESSED.");
                ServerSettings.UserPurchaseRequestPending = false;
                panels.SetFetchShopPopup();
                // With no purchase pending, the popup turns into the reopen message and stays
                // open.
                Assert.Equal("REOPEN THE APP.", header.text);
                Assert.True(panels.IsShopPopupActive());
            }
            finally { ServerSettings.UserPurchaseRequestPending = false; }
        }

        [Fact]
        public void AServerErrorIsToldInThePlayersWordsAndAnyOtherErrorAsItCame()
        {
            GlobalPanelsHandler panels = Panels();

            // A 404 with a JSON body maps to the not-available message; a time-out and a 500 web
            // request error both map to the poor-connection text.
            Assert.Equal("This item is currently not available.", panels.ParseErrorDescription("{\"successfulLoginTitleBar\":{}} 404"));
            Assert.Equal("Poor connection! Retry the action and Check your network.", panels.ParseErrorDescription("Timed out"));
            Assert.Equal("Poor connection! Retry the action and Check your network.", panels.ParseErrorDescription("UnityWebRequestException: 500"));
            Assert.Equal("An unexpected error occurred. Please check your connection and try again.",
                panels.ParseErrorDescription("An unexpected error occurred on a send."));
            // A string matching none of the known cases comes back unchanged.
            Assert.Equal("Banned word", panels.ParseErrorDescription("Banned word"));
        }
    }
}
