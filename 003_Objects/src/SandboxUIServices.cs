using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.GameManagers;
using Objects.PlayerRoles;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The UI sounds of the option panels (apply, the colour menu and panel, opening and closing).
/// </summary>
public class AudioControlSubHandler : MonoBehaviour
{
    /// <summary>The sub handler of the scene; null when the scene has none.</summary>
    public static AudioControlSubHandler Instance { get; private set; }

    [SerializeField] private AudioClip colorPanelSound;
    [SerializeField] private AudioClip closeOptionPanelSound;

    private void Awake() => Instance = this;

    private void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    private static Handlers.AudioClipHandler Clips => Handlers.AudioClipHandler.Instance;

    public void ApplyButtonSound() => Play(Clips != null ? Clips.applyButtonSound : null);

    public void OptionSelectedPanelSound() => Play(Clips != null ? Clips.optionSelectedPanelSound : null);

    public void ColorMenuSound(bool open) => Play(Clips == null ? null : open ? Clips.colorMenuOpenSound : Clips.colorMenuCloseSound);

    public void ColorPanelSound() => Play(colorPanelSound);

    /// <summary>The option panel closes: its sound plays when asked.</summary>
    public void CloseOptionPanel(bool playSound)
    {
        if (playSound)
            Play(closeOptionPanelSound);
    }

    private static void Play(AudioClip clip)
    {
        if (clip != null)
            AudioManager.PlaySound(clip);
    }
}

/// <summary>
/// The key bindings guide shown over the game.
/// </summary>
public class GameGuideKeyBinding : MonoBehaviour
{
    /// <summary>The guide of the scene; null when the scene has none.</summary>
    public static GameGuideKeyBinding Instance { get; private set; }

    [SerializeField] private GameObject guide;

    private void Awake() => Instance = this;

    private void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public void HideKeyBindGuide() => (guide != null ? guide : gameObject).SetActive(false);
}

/// <summary>
/// The wheel of effects event of a map; only maps with the wheel have it.
/// </summary>
public class WheelOfEffectsEvent : MonoBehaviour
{
    /// <summary>The wheel of the map; null when the map has none.</summary>
    public static WheelOfEffectsEvent Instance { get; private set; }

    private void Awake() => Instance = this;

    private void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }
}

/// <summary>
/// The settings' Apply button: shown while there is a change to apply.
/// </summary>
public class ApplyButton : Singleton<ApplyButton>
{
    public bool IsShown => gameObject.activeSelf;

    public void ShowApply() => gameObject.SetActive(true);

    public void HideApply() => gameObject.SetActive(false);
}

/// <summary>
/// The aggressor roles a sandbox can give, with the role object of each (for its icons).
/// </summary>
public class AggressorRoleHandler : MonoBehaviour
{
    [SerializeField] private List<GGDRole> roles = new List<GGDRole>();

    /// <summary>The role object of the type; null when there is none.</summary>
    public GGDRole GetRole(RoleType type) => roles.Find(r => r != null && r.RoleType == type);
}

/// <summary>
/// The button that opens the aggressor roles' page of the role select.
/// </summary>
public class AggressorRoleSelectButton : MonoBehaviour
{
    [SerializeField] private Button button;

    /// <summary>Presses the button, as a click would; select also makes it the selected object.</summary>
    public void HandleInputHere(bool select)
    {
        if (button == null || !button.interactable)
            return;
        if (select && EventSystem.current != null)
            EventSystem.current.SetSelectedGameObject(button.gameObject);
        button.onClick.Invoke();
    }
}

/// <summary>
/// Gives entities their roles.
/// </summary>
public static class PlayerSpawnerMethods
{
    /// <summary>The entity takes a new role of the type (its old role object goes); null when the type has no role class.</summary>
    public static GGDRole SpawnPlayerRole(PlayableEntity entity, RoleType type)
    {
        System.Type roleClass = type.GetRoleClass();
        if (entity == null || roleClass == null)
            return null;
        if (entity.PlayerRole != null)
            Object.Destroy(entity.PlayerRole);
        GGDRole role = ((GGDRole)entity.gameObject.AddComponent(roleClass)).Initialize(entity);
        if (GameManager.Instance != null && GameManager.Instance.IsInGame())
            role.StartInRunningRound();
        return role;
    }
}

/// <summary>
/// The role documents the sandbox shows: the first meeting's role document and hiding them.
/// </summary>
public class RoleResourceHandler : Singleton<RoleResourceHandler>
{
    /// <summary>The document showing a role, as at the first meeting.</summary>
    public TemporaryObject firstMeetingTimeRoleDocument;

    /// <summary>Hides the role documents shown on the entity.</summary>
    public void HideJobDocument(PlayableEntity entity)
    {
        if (entity == null)
            return;
        foreach (TemporaryObject document in entity.GetComponentsInChildren<TemporaryObject>())
            document.gameObject.SetActive(false);
    }
}

/// <summary>
/// An object shown for a while (a role document); it goes once its time is up, when it has one.
/// </summary>
public class TemporaryObject : MonoBehaviour
{
    /// <summary>Seconds before the object goes; 0 keeps it.</summary>
    public float lifetime;

    private void Start()
    {
        if (lifetime > 0f)
            Destroy(gameObject, lifetime);
    }
}

/// <summary>
/// A tooltip that tells why a feature is locked, shown while the object is pressed.
/// </summary>
public class FeatureLockedTooltip : MonoBehaviour
{
    public EventTrigger eventTrigger;
    [SerializeField] private TMP_Text label;

    /// <summary>The text shown.</summary>
    public string message = "";

    public bool IsShown { get; private set; }

    /// <summary>Hooks the tooltip to the trigger: pressing shows it, releasing hides it.</summary>
    public void OnAwake()
    {
        if (eventTrigger == null)
            return;
        AddEntry(EventTriggerType.PointerDown, Show);
        AddEntry(EventTriggerType.PointerUp, Hide);
    }

    /// <summary>Sets the text a long press shows, the tooltip hidden until then.</summary>
    public void LongPressWipe(string text)
    {
        message = text ?? "";
        Hide();
    }

    private void Show()
    {
        IsShown = true;
        if (label != null)
        {
            label.text = message;
            label.gameObject.SetActive(true);
        }
    }

    private void Hide()
    {
        IsShown = false;
        if (label != null)
            label.gameObject.SetActive(false);
    }

    private void AddEntry(EventTriggerType type, System.Action action)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
        entry.callback.AddListener(_ => action());
        eventTrigger.triggers.Add(entry);
    }
}
