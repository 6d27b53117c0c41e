using System;
using System.Collections;
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Handlers.CommonHandlers
{
    /// <summary>The layers of the main menu, from the bottom up.</summary>
    public enum Layer
    {
        MAIN,
        PLAY,
        POPUP
    }

    /// <summary>A layer of the menu, whose panels can all be closed.</summary>
    public interface ILayer
    {
        void CloseAll(bool instant);
    }

    /// <summary>The menu's layers by their place; a layer registers itself when it wakes.</summary>
    public interface ILayerManager
    {
        private static readonly Dictionary<Layer, ILayer> layers = new Dictionary<Layer, ILayer>();

        static void Register(Layer layer, ILayer handler) => layers[layer] = handler;

        static void Unregister(Layer layer, ILayer handler)
        {
            if (layers.TryGetValue(layer, out ILayer current) && current == handler)
                layers.Remove(layer);
        }

        static bool TryGetLayer(Layer layer, out ILayer handler) =>
            layers.TryGetValue(layer, out handler) && handler != null && !(handler is UnityEngine.Object unityObject && unityObject == null);
    }

    /// <summary>
    /// A layer of the main menu: its panels are its children, closed together by CloseAll.
    /// </summary>
    public class MainMenuLayer : MonoBehaviour, ILayer
    {
        public static MainMenuLayer Instance { get; private set; }

        [SerializeField] private Layer layer = Layer.PLAY;

        private void Awake()
        {
            Instance = this;
            ILayerManager.Register(layer, this);
        }

        private void OnDestroy()
        {
            ILayerManager.Unregister(layer, this);
            if (Instance == this)
                Instance = null;
        }

        /// <summary>Closes every panel of the layer (the instant flag is kept for panels that animate).</summary>
        public void CloseAll(bool instant)
        {
            foreach (Transform child in transform)
                child.gameObject.SetActive(false);
        }
    }

    /// <summary>The main menu's panels: one is shown at a time.</summary>
    public class MainMenuPanelManager : MonoBehaviour
    {
        [Serializable]
        public class MainMenuPanel
        {
            public GameObject panel;

            /// <summary>The content of the panel that is laid out (its list of planets).</summary>
            public Transform planetsContainer;
        }

        public MainMenuPanel[] panels = new MainMenuPanel[0];

        public int SelectedPanel { get; private set; } = -1;

        /// <summary>Shows the panel of the index and hides the others; an index out of range hides all.</summary>
        public void SelectPanel(int index)
        {
            for (int i = 0; i < panels.Length; i++)
            {
                if (panels[i]?.panel != null)
                    panels[i].panel.SetActive(i == index);
            }
            SelectedPanel = index >= 0 && index < panels.Length ? index : -1;
        }
    }

    /// <summary>The footer of the landing screen: it lays itself out again when a panel changes.</summary>
    public class LandingFooter : MonoBehaviour
    {
        public event Action OnPanelChanged;

        public void PanelChanged()
        {
            if (transform is RectTransform rect)
                LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
            OnPanelChanged?.Invoke();
        }
    }

    /// <summary>The wallet shown on the main menu.</summary>
    public class MainMenuWalletController : MonoBehaviour
    {
        public static MainMenuWalletController Instance { get; private set; }

        [SerializeField] private GameObject wallet;

        private void Awake() => Instance = this;

        public bool IsWalletVisible => wallet != null && wallet.activeSelf;

        public void SetWalletVisible(bool visible)
        {
            if (wallet != null)
                wallet.SetActive(visible);
        }
    }

    /// <summary>
    /// The back button of a popup. A touch marks it as not pressed by the mouse, so it is not
    /// taken as a pointer's back action.
    /// </summary>
    public class BacktrackNavActionButton : MonoBehaviour
    {
        public bool PointerNotMouse;

        public UnityEvent onBack = new UnityEvent();

        public void Back() => onBack.Invoke();
    }

    /// <summary>The selectables of a panel, as found by PanManager.</summary>
    public class PanSelection
    {
        public List<Selectable> Selectables = new List<Selectable>();
    }

    /// <summary>Finds the selectables of a panel and selects its first interactable one.</summary>
    public static class PanManager
    {
        public static PanSelection Select(Transform root, bool select = true)
        {
            PanSelection selection = new PanSelection();
            if (root == null)
                return selection;
            selection.Selectables.AddRange(root.GetComponentsInChildren<Selectable>(true));
            if (select && EventSystem.current != null)
            {
                Selectable first = selection.Selectables.Find(s => s != null && s.interactable && s.gameObject.activeInHierarchy);
                if (first != null)
                    EventSystem.current.SetSelectedGameObject(first.gameObject);
            }
            return selection;
        }
    }

    /// <summary>The analytics of the game's own events.</summary>
    public static class AnalyticsService
    {
        public class AnalyticsClient
        {
            /// <summary>Sends a named event of the game.</summary>
            public void TrackCustomEvent(string eventName)
            {
                if (!string.IsNullOrEmpty(eventName))
                    GameAnalytics.NewDesignEvent(eventName);
            }
        }

        public static readonly AnalyticsClient Analytics = new AnalyticsClient();
    }
}
