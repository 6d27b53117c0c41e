using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers
{
    /// <summary>
    /// A screen of the interface, found by its name.
    /// </summary>
    public class InterfaceView : MonoBehaviour
    {
        public string viewName;

        protected virtual void Awake() => UserInterface.Register(this);

        protected virtual void OnDestroy() => UserInterface.Unregister(this);
    }

    /// <summary>
    /// The interface's screens by name.
    /// </summary>
    public static class UserInterface
    {
        private static readonly Dictionary<string, InterfaceView> views = new Dictionary<string, InterfaceView>();

        public static void Register(InterfaceView view) => views[view.viewName ?? view.name] = view;

        public static void Unregister(InterfaceView view)
        {
            var key = view.viewName ?? view.name;
            if (views.TryGetValue(key, out var listed) && listed == view) views.Remove(key);
        }

        /// <summary>The screen of that name; null when none is open.</summary>
        public static InterfaceView GetView(string name) => name != null && views.TryGetValue(name, out var view) ? view : null;
    }

    /// <summary>
    /// A piece of text over the table (an alert, a counter, a card's caption) that can be shown or hidden.
    /// </summary>
    public class TextCanvas : MonoBehaviour
    {
        public Text text;

        public bool Visible => gameObject.activeSelf;

        public string Text => text != null ? text.text : string.Empty;

        public void SetVisibility(bool visible) => gameObject.SetActive(visible);

        public void SetText(string value)
        {
            if (text == null) text = GetComponent<Text>() ?? gameObject.AddComponent<Text>();
            text.text = value;
        }
    }

    /// <summary>
    /// The holder of the shoe images on a player's card.
    /// </summary>
    public class ShoesContainer : MonoBehaviour
    {
        public List<SpriteRenderer> images = new List<SpriteRenderer>();
    }

    /// <summary>
    /// A player's card on the table: its hat, its shoes and its captions by name.
    /// </summary>
    public class CardUI : MonoBehaviour
    {
        public string playerId;
        public Image hatImage;
        public ShoesContainer shoesContainer;
        public readonly Dictionary<string, TextCanvas> textCanvases = new Dictionary<string, TextCanvas>();

        public int ExtraVotes { get; private set; }

        /// <summary>The caption of that name, made the first time it is asked for.</summary>
        public TextCanvas GetTextCanvas(string name)
        {
            if (!textCanvases.TryGetValue(name, out var canvas))
            {
                var holder = new GameObject(name);
                holder.transform.SetParent(transform, false);
                textCanvases[name] = canvas = holder.AddComponent<TextCanvas>();
            }

            return canvas;
        }

        public void UpdateExtraVoteText(int count)
        {
            ExtraVotes = count;
            GetTextCanvas("extraVotes").SetText(count > 0 ? "+" + count : string.Empty);
        }
    }

    /// <summary>
    /// The table: the players' cards and the local player's alerts.
    /// </summary>
    public class LayoutView : InterfaceView
    {
        public static LayoutView Instance { get; private set; }

        public TextCanvas targeteeAlert;
        public TextCanvas myExtraVoteCounter;

        private readonly Dictionary<string, CardUI> cards = new Dictionary<string, CardUI>();

        protected override void Awake()
        {
            Instance = this;
            if (string.IsNullOrEmpty(viewName)) viewName = nameof(LayoutView);
            targeteeAlert ??= MakeCanvas(nameof(targeteeAlert));
            myExtraVoteCounter ??= MakeCanvas(nameof(myExtraVoteCounter));
            base.Awake();
        }

        protected override void OnDestroy()
        {
            if (Instance == this) Instance = null;
            base.OnDestroy();
        }

        /// <summary>The card of the player with that id, made the first time it is asked for.</summary>
        public CardUI GetCardUIFromID(string playerId)
        {
            if (playerId == null) return null;
            if (!cards.TryGetValue(playerId, out var card) || card == null)
            {
                var holder = new GameObject("Card " + playerId);
                holder.transform.SetParent(transform, false);
                cards[playerId] = card = holder.AddComponent<CardUI>();
                card.playerId = playerId;
                card.GetTextCanvas("bombedText");
                card.GetTextCanvas("targetMarked");
            }

            return card;
        }

        public bool GetCardUIFromID(string playerId, out CardUI card)
        {
            card = GetCardUIFromID(playerId);
            return card != null;
        }

        private TextCanvas MakeCanvas(string name)
        {
            var holder = new GameObject(name);
            holder.transform.SetParent(transform, false);
            return holder.AddComponent<TextCanvas>();
        }
    }
}
