using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// What the roles do with a button: its label, colours, countdown, and the cards dropped on it.
    /// </summary>
    public partial class UIButton
    {
        /// <summary>How a status text shows under the button.</summary>
        public enum Status
        {
            None,
            Warning,
            Error
        }

        private Cooldown cooldown;
        private TMP_Text label;

        /// <summary>Raised when a card is dropped on the button, and when it is taken off.</summary>
        public event Action OnAddCard;
        public event Action OnRemoveCard;

        /// <summary>What a click does, and what it does instead while an override is set.</summary>
        public Action ClickAction;
        public Action ClickOverride;

        /// <summary>Does what a click does (the override when one is set).</summary>
        public void Click() => (ClickOverride ?? ClickAction)?.Invoke();

        /// <summary>The button's click event (its listeners run on each click).</summary>
        public UnityEngine.Events.UnityEvent OnClick => onClick ??= new UnityEngine.Events.UnityEvent();

        /// <summary>The button's label.</summary>
        public TMP_Text Text => Label;

        /// <summary>The button's countdown.</summary>
        public Cooldown Cooldown => cooldown ??= new Cooldown(this);

        /// <summary>The label under the button (the first text on it).</summary>
        public TMP_Text Label => label != null ? label : label = GetComponentInChildren<TMP_Text>(true);

        /// <summary>The button's Unity Button.</summary>
        public Button Button => GetButton();

        public Button GetButton() => button != null ? button : button = GetComponent<Button>();

        public void SetText(string text)
        {
            if (Label != null) Label.text = text;
        }

        /// <summary>Colours the label (when a colour is given) and the button's background.</summary>
        public void SetColor(Color? textColor, Color backgroundColor)
        {
            if (textColor.HasValue && Label != null) Label.color = textColor.Value;
            var image = GetComponent<Image>();
            if (image != null) image.color = backgroundColor;
            var target = GetButton();
            if (target != null) target.colors = Utilities.ColorBlockExtensions.WithNormal(target.colors, backgroundColor);
        }

        /// <summary>What the button acts on: the target its updater found (null when none).</summary>
        public object interactable => targetUpdater.currentTarget;

        /// <summary>Whether the label shows the countdown's time.</summary>
        public bool ShowsTimerText { get; private set; }

        /// <summary>Shows the sprite of the kind (a custom one by its name) on the button.</summary>
        public void SetImage(ESprite sprite, string customName = null)
        {
            var image = GetComponent<Image>();
            if (image != null) image.sprite = UIHandler.GetSprite(sprite, customName);
        }

        /// <summary>Shows the sprite, and makes the countdown last the seconds given.</summary>
        public void SetImageAndCooldown(ESprite sprite, string customName, float cooldownSeconds)
        {
            SetImage(sprite, customName);
            Cooldown.Duration = cooldownSeconds;
        }

        /// <summary>The label shows the countdown's time from now on.</summary>
        public void AddTimerText() => ShowsTimerText = true;

        /// <summary>The button shows and can be clicked.</summary>
        public virtual void Activate()
        {
            gameObject.SetActive(true);
            Interactable = true;
        }

        /// <summary>The button can't be clicked (it stays shown).</summary>
        public virtual void Deactivate() => Interactable = false;

        /// <summary>Ready: the countdown ends and the button can be clicked; not ready: it can't.</summary>
        public virtual void OnTimerReady(bool ready)
        {
            if (ready) Cooldown.ResetCooldown();
            Interactable = ready;
        }

        /// <summary>Puts the button on cooldown: clickable or not meanwhile, and with the countdown started or not; a countdown started makes it clickable as it ends.</summary>
        public virtual void OnCooldown(bool interactable, bool startCountdown)
        {
            Interactable = interactable;
            if (!startCountdown) return;
            void Ready()
            {
                Cooldown.OnCooldownOver -= Ready;
                Interactable = true;
            }
            Cooldown.OnCooldownOver += Ready;
            Cooldown.StartCooldown();
        }

        /// <summary>Starts the countdown again (for the time given, else the full duration); activate also makes it clickable.</summary>
        public virtual void Restart(bool activate, TimeSpan? time = null)
        {
            if (activate) Interactable = true;
            Cooldown.StartCooldown(time.HasValue ? (float)time.Value.TotalSeconds : (float?)null);
        }

        /// <summary>Calls the action each time the countdown ends.</summary>
        public void AddReadyAction(Action action) => Cooldown.OnCooldownOver += action;

        /// <summary>Whether the button is shown and clickable.</summary>
        public bool IsAvailable => gameObject.activeInHierarchy && Interactable;

        /// <summary>Whether the button's countdown is over.</summary>
        public bool IsReady() => Cooldown.IsReady;

        public bool isOnCooldown => !Cooldown.IsReady;

        /// <summary>The button's target as a T; null when it has none (or another kind).</summary>
        public T GetTarget<T>() where T : class => targetUpdater.currentTarget as T;

        /// <summary>Starts the full countdown.</summary>
        public void StartCooldown() => Cooldown.StartCooldown();

        /// <summary>Ends the countdown at once.</summary>
        public void ResetCooldown() => Cooldown.ResetCooldown();

        /// <summary>Colours the button's background.</summary>
        public void SetColor(Color backgroundColor) => SetColor(null, backgroundColor);

        /// <summary>A card was dropped on the button.</summary>
        public void AddCard() => OnAddCard?.Invoke();

        /// <summary>The card was taken off the button.</summary>
        public void RemoveCard() => OnRemoveCard?.Invoke();

        private GameObject notificationTick;

        /// <summary>Raised on a click, before the click's listeners run.</summary>
        public event Action OnClickPre;

        /// <summary>The colour of the button's picture.</summary>
        public Color color => GetComponent<Image>() != null ? GetComponent<Image>().color : Color.white;

        /// <summary>Shows (or hides) the tick over the button; a ticked button can't be pressed.</summary>
        public void SetNotificationTick(bool shown = true)
        {
            if (notificationTick == null)
            {
                notificationTick = new GameObject("Notification Tick");
                notificationTick.transform.SetParent(transform, false);
                notificationTick.AddComponent<Image>();
            }
            notificationTick.SetActive(shown);
            Interactable = !shown;
        }
    }
}
