using System;
using System.Collections;
using System.Collections.Generic;
using Objects;
using Shop;
using TMPro;
using UnityEngine;

/// <summary>
/// The game's services as the battle pass reaches them: the local player, the texts, the UI, the
/// currencies and their store, the inputs, the network checks and the coroutines run for static code.
/// </summary>
public static partial class Main
{
    /// <summary>A coin counter of the UI: what the player holds of its currency.</summary>
    public class CoinUI
    {
        private readonly string currency;

        public CoinUI(string currency) => this.currency = currency;

        public long Amount => ClawMachine.CurrencyManager.instance.GetBalance(currency);
    }

    /// <summary>The UI's shared parts: the menu button's icon, the popups' language, the panels' sound, the coin counters and the screen fade.</summary>
    public class UIManagerService
    {
        public readonly CoinUI IceCoinUI = new CoinUI("ice");

        public readonly CoinUI FireCoinUI = new CoinUI("fire");

        public bool ButtonIconShown { get; private set; } = true;

        public bool IsFading { get; private set; }

        public void ToggleButtonIcon(bool shown) => ButtonIconShown = shown;

        /// <summary>The popup's text takes the game's font (of the player's language).</summary>
        public void SetPopupLanguageLine(TMP_Text text)
        {
            if (text != null)
                FontHandler.MainInstance.UpdateFonts(text.transform);
        }

        public void PlayPanelSound(AudioClip clip)
        {
            if (clip != null)
                GlobalVariables.uiAudioPlayer.PlayOneShot(clip);
        }

        /// <summary>The screen fades for the duration, then the action runs.</summary>
        public void FadeOut(float duration, Action onDone = null) => CoroutineHandler.WaitForMethod(CFadeOut(duration, onDone));

        private IEnumerator CFadeOut(float duration, Action onDone)
        {
            IsFading = true;
            yield return new WaitForSeconds(duration);
            IsFading = false;
            onDone?.Invoke();
        }
    }

    /// <summary>The player's coins and cash, and who listens for their changes.</summary>
    public class CurrencyService
    {
        private event Action OnUpdated;

        public int GetPlayerCoins() => (int)ClawMachine.CurrencyManager.instance.GetBalance("coins");

        public int GetPlayerCash() => (int)ClawMachine.CurrencyManager.instance.GetBalance("cash");

        public void AddUpdateListener(Action listener) => OnUpdated += listener;

        public void RemoveUpdateListener(Action listener) => OnUpdated -= listener;

        public void NotifyUpdated() => OnUpdated?.Invoke();
    }

    /// <summary>Buys store products through the store manager.</summary>
    public class CurrencyProviderService
    {
        public bool IsInitialized() => IAPManager.HasInstance && IAPManager.Instance.IsInitialized();

        /// <summary>Buys the product; the store tells how it went (a failure with its reason).</summary>
        public void BuyProduct(IAPManager.IAPPurchase purchase, Action<IAPManager.IAPPurchase, IAPPurchaseBody> onSuccess, Action<IAPManager.IAPPurchase?, string> onFailed)
        {
            if (!IsInitialized())
            {
                onFailed?.Invoke(purchase, "Store not initialized");
                return;
            }
            IAPManager store = IAPManager.Instance;
            Action<IAPManager.IAPPurchase, IAPPurchaseBody> succeeded = null;
            Action<IAPManager.IAPPurchase?, string> failed = null;
            succeeded = (bought, body) =>
            {
                store.OnPurchasedItem -= succeeded;
                store.OnPurchaseItemFailed -= failed;
                CurrencyManager.NotifyUpdated();
                onSuccess?.Invoke(bought, body);
            };
            failed = (attempted, reason) =>
            {
                store.OnPurchasedItem -= succeeded;
                store.OnPurchaseItemFailed -= failed;
                onFailed?.Invoke(attempted, reason);
            };
            store.OnPurchasedItem += succeeded;
            store.OnPurchaseItemFailed += failed;
            if (!store.AttemptPurchase(purchase))
                failed(purchase, "A purchase is already running");
        }
    }

    /// <summary>The player's cosmetics kept in the player's preferences.</summary>
    public class InventoryService
    {
        public void UpdateAllCosmeticPlayerPrefs()
        {
            foreach (string cosmetic in Player.PlayerObject.PlayerInventory.PlayerCosmetics.Equipped)
                PlayerPrefs.SetInt("cosmetic_" + cosmetic, 1);
            PlayerPrefs.Save();
        }
    }

    public class InputService
    {
        public bool GetButtonDown(InputButton button) =>
            UnityEngine.Input.GetButtonDown(button == InputButton.CancelButton ? "Cancel" : "Submit");
    }

    /// <summary>Debug tools: the current pass's rewards can be claimed again.</summary>
    public class DebugService
    {
        public void ResetBattlePassReward()
        {
            FlightPass pass = Player.PlayerObject.PlayerFlight.FlightPassConfigGlobal.CurrentFlight;
            if (pass != null)
                pass.claimedRewardKeys = new string[0];
        }
    }

    public class LocalizationService
    {
        /// <summary>The letter at the index becomes a capital when it starts a word.</summary>
        public void CapitalizeFirstLetter(ref string text, int index)
        {
            if (string.IsNullOrEmpty(text) || index < 0 || index >= text.Length)
                return;
            if (index > 0 && !char.IsWhiteSpace(text[index - 1]))
                return;
            text = text.Substring(0, index) + char.ToUpperInvariant(text[index]) + text.Substring(index + 1);
        }
    }

    public class WaitService
    {
        /// <summary>A wait that ends once the condition holds (for a coroutine to yield).</summary>
        public WaitUntil UntilCondition(Func<bool> condition) => new WaitUntil(condition);
    }

    /// <summary>Runs coroutines for code that has no object of its own.</summary>
    public class CoroutineRunner : MonoBehaviour
    {
        public Coroutine WaitForMethod(IEnumerator routine) => StartCoroutine(routine);
    }

    /// <summary>The local player's account.</summary>
    public static FlightPlayer Player => CommunicationClient.instance.Player;

    /// <summary>How the game talks to its backends: 1 through Steam, 2 on a phone.</summary>
    public static int CommunicationMode => CDNProxy.COMMUNICATION_TYPE == "Steam" ? 1 : 2;

    public static UIManagerService UIManager => GetService<UIManagerService>();

    public static CurrencyService CurrencyManager => GetService<CurrencyService>();

    public static CurrencyProviderService CurrencyProvider => GetService<CurrencyProviderService>();

    public static InventoryService InventoryManager => GetService<InventoryService>();

    public static InputService Inputs => GetService<InputService>();

    public static DebugService Debug => GetService<DebugService>();

    public static LocalizationService Localization => GetService<LocalizationService>();

    public static WaitService Wait => GetService<WaitService>();

    public static CoroutineRunner CoroutineHandler => StaticInstanceHandler<CoroutineRunner>.Instance;

    public static global::CommonManager CommonManager => global::CommonManager.Instance;

    /// <summary>The battle pass panel of the scene, shown or not.</summary>
    public static global::BattlePassPanelHandler BattlePassPanelHandler => UnityEngine.Object.FindObjectOfType<global::BattlePassPanelHandler>(true);

    public static string GetText(TextId id) => global::Localization.Get(id.ToString());

    public static string GetText(string key) => global::Localization.Get(key);

    /// <summary>Whether the coins shown are the store's (in mobile store mode).</summary>
    public static bool IsUsingPhysicalCurrency() => IAPManager.MobileMode;

    public static bool IsDebugMode() => UnityEngine.Debug.isDebugBuild;

    public static bool CheckIfOnWifi() => Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;

    public static bool IsConnectedToNetworkForAPI() => Application.internetReachability != NetworkReachability.NotReachable;
}
