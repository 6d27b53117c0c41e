using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Handlers.CommonHandlers.UIHandlers
{
    /// <summary>
    /// What the game's server holds for the client: whether a purchase is still being processed,
    /// and the texts' translations (from "translations" on the game's backend).
    /// </summary>
    public static class ServerSettings
    {
        public static bool UserPurchaseRequestPending;

        /// <summary>Gets the translations (language to its texts); null reaches the callback when they can't be had.</summary>
        public static async void RetrieveTranslations(Action<Dictionary<string, string>> callback)
        {
            Dictionary<string, string> translations = null;
            try
            {
                translations = JsonConvert.DeserializeObject<Dictionary<string, string>>(await VerificationHandler.I.Get("translations"));
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogWarning($"[ServerSettings] translations not retrieved: {e.Message}");
            }
            callback?.Invoke(translations);
        }
    }

    /// <summary>A container of the interface's windows.</summary>
    [System.Serializable]
    public class UIContainer
    {
        public UnityEngine.GameObject container;
    }

    /// <summary>The interface's containers, and the one the player works in.</summary>
    [System.Serializable]
    public class ContainerManager
    {
        public UIContainer[] containers = new UIContainer[0];

        public UIContainer activeContainer;
    }

    /// <summary>The game's interface: its main canvas, its containers and the inventory's directory.</summary>
    public class GameUIManager : Singleton<GameUIManager>
    {
        [UnityEngine.SerializeField] private UnityEngine.GameObject inventoryDirectory;
        [UnityEngine.SerializeField] private UnityEngine.Canvas mainCanvas;
        [UnityEngine.SerializeField] private ContainerManager containerManager = new ContainerManager();

        /// <summary>The canvas of the game's interface.</summary>
        public static UnityEngine.Canvas MainCanvas => Instance.mainCanvas != null ? Instance.mainCanvas : Instance.mainCanvas = Instance.GetComponentInParent<UnityEngine.Canvas>();

        public static ContainerManager ContainerManager => Instance.containerManager;

        public void CloseInventoryDirectory()
        {
            if (inventoryDirectory != null)
                inventoryDirectory.SetActive(false);
        }
    }
}
