using System;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using UnityEngine.Events;

namespace Objects.PlayerRoles.HootAndSeek
{
    /// <summary>The ids of the skill buttons' keys.</summary>
    public static class CInputs
    {
        public const string CTRLS_ABILITY1 = "Ability1";
        public const string CTRLS_ABILITY2 = "Ability2";
        public const string CTRLS_M1 = "M1";
        public const string CTRLS_JUMP = "Jump";
        public const string CTRLS_VENT = "Vent";
    }

    /// <summary>The action keys of the hide-and-seek roles.</summary>
    public enum InputKeys
    {
        ActionSpecial1,
        ActionSpecial2
    }

    /// <summary>One feedback a button plays: a trigger sent to the player's animator.</summary>
    public class MMFeedback
    {
        private readonly Action play;

        public MMFeedback(Action play) => this.play = play;

        public void Play() => play?.Invoke();
    }

    /// <summary>The feedbacks a button plays together.</summary>
    public class MMFeedbacks
    {
        private readonly List<MMFeedback> feedbacks;

        public MMFeedbacks(params MMFeedback[] feedbacks) => this.feedbacks = new List<MMFeedback>(feedbacks);

        public void PlayFeedbacks() => feedbacks.ForEach(feedback => feedback?.Play());
    }

    /// <summary>What a skill button is made of: its icon, state, text, action, key and feedbacks.</summary>
    public class GeneratedButtonData
    {
        public Sprite Icon;
        public bool Enabled;
        public bool Visible;
        public string ButtonText;
        public Action Delegate;
        public string Key;
        public Action ButtonCallback;
        public Action ButtonCallbackHolding;
        public MMFeedbacks Feedbacks;
        public MMFeedbacks FeedbacksUp;
        public MMFeedbacks FeedbacksDown;
    }

    /// <summary>The skill buttons on the HUD, by key.</summary>
    public static class PlayerButtonsManager
    {
        private static readonly Dictionary<string, UICooldownButton> buttons = new Dictionary<string, UICooldownButton>();

        /// <summary>Makes the skill button the data describes (replacing the one of its key): a click plays its feedbacks, then its action.</summary>
        public static UICooldownButton AddSkillButton(GeneratedButtonData data)
        {
            if (buttons.TryGetValue(data.Key, out var old) && old != null) UnityEngine.Object.Destroy(old.gameObject);
            var button = UIButtonFactory.CreateCooldownButton(data.Key, data.ButtonText ?? string.Empty, () =>
            {
                data.Feedbacks?.PlayFeedbacks();
                data.Delegate?.Invoke();
                data.ButtonCallback?.Invoke();
            });
            if (data.Icon != null) button.Sprite = data.Icon;
            button.Interactable = data.Enabled;
            button.gameObject.SetActive(data.Visible);
            button.transform.SetParent(UIHandler.Instance.BottomRightLayout, false);
            return buttons[data.Key] = button;
        }

        public static UICooldownButton GetSkillButton(string key) => key != null && buttons.TryGetValue(key, out var button) ? button : null;
    }

    /// <summary>The HUD's buttons by key id.</summary>
    public static class UI_ButtonsController
    {
        public static UIButton GetButtonByKeyID(string keyId) => PlayerButtonsManager.GetSkillButton(keyId);
    }

    /// <summary>A handler of the HUD's events.</summary>
    public delegate void UIEventHandler();

    /// <summary>
    /// The HUD's events: handlers register for an event and run when it is broadcast; a pending
    /// event is broadcast with its argument kept for who asks.
    /// </summary>
    public class UI_EventSystem
    {
        private static readonly Dictionary<EUIEvent, UIEventHandler> handlers = new Dictionary<EUIEvent, UIEventHandler>();

        public static UI_EventSystem Instance { get; } = new UI_EventSystem();

        /// <summary>The argument each pending event was last broadcast with.</summary>
        public readonly Dictionary<EUIEvent, object> pendingArguments = new Dictionary<EUIEvent, object>();

        public static void RegisterEvent(EUIEvent uiEvent, UIEventHandler handler)
        {
            handlers.TryGetValue(uiEvent, out var current);
            handlers[uiEvent] = current + handler;
        }

        public static void UnregisterEvent(EUIEvent uiEvent, UIEventHandler handler)
        {
            if (handlers.TryGetValue(uiEvent, out var current)) handlers[uiEvent] = current - handler;
        }

        public static void BroadcastEvent(EUIEvent uiEvent)
        {
            if (handlers.TryGetValue(uiEvent, out var handler)) handler?.Invoke();
        }

        public void BroadcastPendingEvent(EUIEvent uiEvent, object argument)
        {
            pendingArguments[uiEvent] = argument;
            BroadcastEvent(uiEvent);
        }
    }

    public static class UI_MenuController
    {
        /// <summary>Where the pointer is on the screen.</summary>
        public static Vector3 GetMousePosition() => GameInput.GetTouchPosition();
    }

    public static class CursorManager
    {
        /// <summary>Whether the system cursor shows.</summary>
        public static bool Visible
        {
            get => Cursor.visible;
            set => Cursor.visible = value;
        }
    }

    /// <summary>Where the local duck stands.</summary>
    public static class Players
    {
        public class PlayerPosition
        {
            public Vector3 GlobalPosition => PlayableEntity.Instance != null ? PlayableEntity.Instance.transform.position : Vector3.zero;
        }

        public static PlayerPosition Duck { get; } = new PlayerPosition();
    }

    /// <summary>Makes the HUD's buttons from their prefabs (a plain button when the prefab is missing).</summary>
    public static class HNSButtonGenerator
    {
        public static T GenerateButton<T>(string prefabPath, Action<T> setup, Transform parent) where T : UICooldownButton
        {
            var prefab = Resources.Load<T>(prefabPath);
            T button = prefab != null ? UnityEngine.Object.Instantiate(prefab, parent) : UIButtonFactory.CreateCooldownButton<T>(prefabPath, string.Empty, null);
            if (prefab == null) button.transform.SetParent(parent, false);
            setup?.Invoke(button);
            return button;
        }
    }

    /// <summary>The shortcut bar of the game's HUD.</summary>
    public class UIShortcutsControllerGame
    {
        /// <summary>How a shortcut is pressed.</summary>
        public enum EInteractionType
        {
            None,
            Tap,
            Hold,
            Cancel
        }

        /// <summary>The times the spotter's map ability was used.</summary>
        public int MapSpotterAbilityUses { get; private set; }

        public void OnMapSpotterAbility() => MapSpotterAbilityUses++;
    }

    /// <summary>Which thumb a HUD button sits under.</summary>
    public enum ButtonInputArea
    {
        Right,
        Left,
        LeftOrRight
    }

    /// <summary>The HUD's asset and font codes.</summary>
    public static class UIPack
    {
        public enum ECodeString
        {
            ingame_hider_skill_morph_owl,
            ingame_hider_skill_stealth_owl,
            ingame_hider_skill_move_owl,
            ingame_hider_skill_reroll_owl
        }

        public enum EFontCodeString
        {
            ingame_hider_skill_name_stealth
        }
    }

    /// <summary>What a HUD tool acts on: the object its getter returns now.</summary>
    public class InteractorTool : MonoBehaviour
    {
        private Func<object> interactor;

        public object Target => interactor?.Invoke();

        public void SetInteractor(Func<object> getInteractor) => interactor = getInteractor;
    }

    /// <summary>The tool of the morph button: it acts on the hiding spot in view.</summary>
    public class MorphInteractor
    {
        public readonly InteractorTool tool;

        public MorphInteractor(InteractorTool tool) => this.tool = tool;

        public void SetInteractor(Func<object> getInteractor) => tool.SetInteractor(getInteractor);

        public static implicit operator MorphInteractor(InteractorTool tool) => new MorphInteractor(tool);
    }

    /// <summary>The tool of the pickpocket button: it acts on the object in view.</summary>
    public class PickpocketInteractor
    {
        public readonly InteractorTool tool;

        public PickpocketInteractor(InteractorTool tool) => this.tool = tool;

        public void SetInteractor(Func<object> getInteractor) => tool.SetInteractor(getInteractor);

        public static implicit operator PickpocketInteractor(InteractorTool tool) => new PickpocketInteractor(tool);
    }

    /// <summary>The game's HUD: its skin, its canvas, and the tools and buttons on it.</summary>
    public class UIGame : MonoBehaviour
    {
        public enum ESkin
        {
            Default,
            HootAndSeek_Owl
        }

        public enum ESkinComponentState
        {
            Idle,
            Press
        }

        private static UIGame instance;

        public static UIGame Instance => instance != null ? instance : instance = new GameObject(nameof(UIGame)).AddComponent<UIGame>();

        public ESkin ActiveSkin { get; private set; }

        /// <summary>The canvas's size now, and its size at the reference resolution.</summary>
        public Vector2 canvasSize => new Vector2(Screen.width, Screen.height);
        public Vector2 canvasStandardSize = new Vector2(1920f, 1080f);

        public void SetActiveSkin(ESkin skin) => ActiveSkin = skin;

        /// <summary>A tool button at the place given (its state and thumb area kept on it).</summary>
        public UICooldownButton AddButtonTool(Rect rect, ESkinComponentState state, ButtonInputArea area)
        {
            var button = UIButtonFactory.CreateCooldownButton("Tool " + area, string.Empty, null);
            button.transform.SetParent(transform, false);
            if (button.transform is RectTransform rectTransform)
            {
                rectTransform.anchoredPosition = rect.position;
                rectTransform.sizeDelta = rect.size;
            }
            return button;
        }

        /// <summary>The tool that makes a button act on an object, under the button.</summary>
        public InteractorTool AddActorTool(bool active, Transform parent)
        {
            var tool = new GameObject("Actor Tool").AddComponent<InteractorTool>();
            tool.transform.SetParent(parent, false);
            tool.gameObject.SetActive(active);
            return tool;
        }

        /// <summary>A hide-and-seek ability button paid with the gold given, waiting the delay before it can be used.</summary>
        public UICooldownButton AddButton_HNS(Rect rect, ESkinComponentState state, int skillGold, float startDelay, bool interactable, bool locked, ButtonInputArea area)
        {
            var button = AddButtonTool(rect, state, area);
            button.SkillGold = skillGold;
            button.SetParameter(startDelay, locked, interactable, true, default);
            return button;
        }

        public void RemoveButton(UICooldownButton button)
        {
            if (button != null) Destroy(button.gameObject);
        }
    }

    /// <summary>The duck's role icon on the HUD.</summary>
    public class UI_DuckIcon
    {
        public static UI_DuckIcon Instance { get; } = new UI_DuckIcon();

        public Sprite RoleIcon { get; private set; }

        public void SetRoleIcon(Sprite icon) => RoleIcon = icon;
    }

    /// <summary>The sniper's crosshair on the screen.</summary>
    public class HNSSniperCrosshair : MonoBehaviour
    {
        public const string CrosshairPrefab = "UI/InGame/SniperCrosshair";

        public static HNSSniperCrosshair Instance { get; private set; }

        public bool Faded { get; private set; }
        public string RoleName { get; private set; }

        /// <summary>Loads the crosshair (a blank one when its prefab is missing).</summary>
        public static void LoadCrosshair()
        {
            var prefab = Resources.Load<HNSSniperCrosshair>(CrosshairPrefab);
            Instance = prefab != null ? Instantiate(prefab) : new GameObject(nameof(HNSSniperCrosshair)).AddComponent<HNSSniperCrosshair>();
            Instance.gameObject.SetActive(false);
        }

        /// <summary>Moves the crosshair toward the screen point by the fraction given.</summary>
        public void RefreshPosition(Vector3 screenPoint, float follow) =>
            transform.position = Vector3.Lerp(transform.position, screenPoint, follow);

        public void FadeCrosshair(bool fadeIn) => Faded = !fadeIn;

        public void UpdateCrosshair(string roleName) => RoleName = roleName;
    }
}
