/*
 * Drives the early access offer panel. OpenEarlyAccessPanel fills the cost, images, text and
 * button from a package and the config looked up for it. PurchaseEarlyAccess starts a coroutine
 * that sends a claim request for the early access unlockable and waits on the network task. On
 * success it hides the panel, refreshes the battle pass UI, updates the shop popup and logs
 * analytics. On failure it opens the global error panel with the response's error fields.
 */
using Cysharp.Threading.Tasks;
using Objects;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Handlers.GameHandlers;

namespace Handlers.CommonHandlers.UIHandlers
{
    public class EarlyAccessPanel : MonoBehaviour
    {
        #region VARS

        public Image EAImage1;
        public Image EAImage2;
        public TextMeshProUGUI EAText1;
        public MainUIButtonHandler EAButton;
        public TextMeshProUGUI EACost;
        public EarlyAccessPackage EarlyAccess;
        public TextMeshProUGUI EAFreeInText;

        #endregion

        #region PUBLIC METHODS

        public void PurchaseEarlyAccess()
        {
            StartCoroutine(PurchaseEarlyAccessAsync());
        }

        public IEnumerator PurchaseEarlyAccessAsync()
        {
            var task = NetworkingRequestHandler.Instance.UserClaimUnlockablesAsync(
                new UserUnlockAllRequest()
                {
                    unlockableIdsString = "EarlyAccess",
                }
            );

            // WaitUntil polls once per frame, so task.Result below is read only after the task
            // reports completion.
            yield return new WaitUntil(() => task.IsCompleted);

            var response = task.Result;

            if (response.IsSuccessStatusCode)
            {
                gameObject.SetActive(false);
                UIEventHandler.TriggerBattlepassRefresh();
                GlobalPanelsHandler.Instance.SetFetchShopPopup();
                AnalyticsHandler.LogEarlyAccessEvent(response.content.resultsCoins, response.content.resultsGems);
                AnalyticsHandler.LogBattlePassPurchaseEvent(Backend.Instance.CurrentUser.CurrentBattlePass.id, -1);
            }
            else
                GlobalPanelsHandler.Instance.OpenErrorPanel(response.Error.errorTitle, response.Error.errorMessage, response.Error.errorAction, null);
        }

        public void OpenEarlyAccessPanel(EarlyAccessPackage earlyAccess)
        {
            // Only the first cost entry is shown, so costs must hold at least one entry.
            EACost.text = $"{earlyAccess.costs[0].amount}";
            EA earlyAccessConfig = NetworkingRequestHandler.Instance.GetEarlyAccessConfig(earlyAccess.displayId);

            // When there is no config for the display id, only the cost is updated and everything
            // else keeps what it showed before.
            if (earlyAccessConfig != null)
            {
                EAImage1.sprite = Resources.Load<Sprite>($"CMSAssets/{earlyAccessConfig.backgroundImage}");

                EAImage2.sprite = Resources.Load<Sprite>($"CMSAssets/{earlyAccessConfig.gooseBackgroundImage}");
                EAText1.text = earlyAccessConfig.earlyAccessText;
                EAButton.LoadImage(earlyAccessConfig.buttonImage);
                // The button is enabled only when the package name built from the config number is
                // reported available; for example, number 2 gives EarlyAccess2.
                EAButton.Button.interactable = NetworkingRequestHandler.Instance.CheckIfPackageAvailable($"EarlyAccess{earlyAccessConfig.number}");
                EAFreeInText.text = $"{earlyAccessConfig.numberOfPremiumBattlepassLevels} LEVELS";
            }
        }

        #endregion
    }
}
