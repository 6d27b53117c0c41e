using System;
using System.Collections;
using Handlers.GameHandlers.PlayerHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the roles do with a cooldown button: start, stop and show its countdown, which runs on
/// the shared coroutine runner (so it goes on while the button is hidden).
/// </summary>
public partial class UICooldownButton
{
    private bool countingDown;

    /// <summary>The caption that tells the button's state ("HANDOFF READY"...).</summary>
    public TMP_Text txt_electricity;

    /// <summary>The overlay shown while the button cools down.</summary>
    public Image cool;

    /// <summary>How far (in map units) the button's target may be.</summary>
    public float distance = 1f;

    /// <summary>Raised once each time the countdown reaches zero.</summary>
    public event Action OnCooldownOver;

    /// <summary>Raised when the ability the button started ends (after AbilityDuration seconds).</summary>
    public event Action OnAbilityEnd;

    /// <summary>Seconds the ability lasts once the button is used; 0 for an instant one.</summary>
    public float AbilityDuration;

    private Action onInteract;
    private bool interactHooked;

    /// <summary>Raised when the button is clicked.</summary>
    public event Action OnInteractHandler
    {
        add
        {
            onInteract += value;
            if (interactHooked) return;
            interactHooked = true;
            onClick ??= new UnityEngine.Events.UnityEvent();
            onClick.AddListener(() => onInteract?.Invoke());
        }
        remove => onInteract -= value;
    }

    /// <summary>Whether the button may be clicked (once its countdown is over).</summary>
    public bool isInteractable
    {
        get => Interactable;
        set => Interactable = value;
    }

    /// <summary>Whether the button is counting down; clearing it ends the countdown.</summary>
    public bool isCoolingDown
    {
        get => State == CooldownState.CoolingDown;
        set
        {
            if (!value) InternalCooldown = 0f;
            else if (InternalCooldown <= 0f) StartCooldown();
        }
    }

    /// <summary>The seconds left of the countdown (writing restarts it from there).</summary>
    public float CooldownInSeconds
    {
        get => InternalCooldown;
        set => StartCooldown(value);
    }

    /// <summary>The outline drawn around the button.</summary>
    public SpriteRenderer outline => outlineRenderer != null ? outlineRenderer : outlineRenderer = MakeOutline();
    private SpriteRenderer outlineRenderer;

    private SpriteRenderer MakeOutline()
    {
        var holder = new GameObject(name + " Outline");
        holder.transform.SetParent(transform, false);
        return holder.AddComponent<SpriteRenderer>();
    }

    /// <summary>Sets the full cooldown to the seconds given; start also starts the countdown.</summary>
    public void SetCooldown(float seconds, bool start = false)
    {
        DefaultCooldown = seconds;
        if (start) StartCooldown(seconds);
    }

    /// <summary>Drops the status texts waiting to show.</summary>
    public void ClearQueues() => SetStatusText(string.Empty);

    /// <summary>Which targets the button may be used on (null: any).</summary>
    public Func<UIButton, bool> TargetPredicate;

    /// <summary>Whether the button is locked (it can't be used until it is unlocked).</summary>
    public bool IsLocked { get; private set; }

    /// <summary>The status text under the button, and how it shows.</summary>
    public string StatusText { get; private set; } = string.Empty;
    public Status StatusKind { get; private set; }

    private float statusUntil = float.MaxValue;

    /// <summary>The seconds left (reading), or the full cooldown (writing).</summary>
    public float CooldownTime
    {
        get => InternalCooldown;
        set => DefaultCooldown = value;
    }

    public bool IsReady => State == CooldownState.Ready;
    public bool IsOnCooldown => State == CooldownState.CoolingDown;

    /// <summary>Sets the full cooldown the next StartCooldown runs.</summary>
    public void SetTimer(float seconds) => DefaultCooldown = seconds;

    /// <summary>Starts the countdown from seconds (the full cooldown when not given).</summary>
    public void StartCooldown(float? seconds = null)
    {
        OnPreStartCooldown?.Invoke();
        InternalCooldown = seconds ?? (float)DefaultCooldown;
        ShowCooldown = InternalCooldown > 0f;
        if (cool != null) cool.enabled = ShowCooldown;
        if (countingDown) return;
        countingDown = true;
        Utilities.CoroutineHandler.Start(CountDown());
    }

    public void ActivateCooldown(float? seconds = null) => StartCooldown(seconds);

    /// <summary>Starts a short countdown of the given seconds, leaving the full cooldown as it is.</summary>
    public void SetShortCooldown(float seconds) => StartCooldown(seconds);

    /// <summary>
    /// Gives a button made in code the parts the inspector gives a prefab: its countdown text,
    /// the text's background, and the ready event.
    /// </summary>
    internal void SetUpParts(TextMeshProUGUI text, Image textBackground)
    {
        if (cooldownText == null) cooldownText = text;
        if (cooldownTextBackground == null) cooldownTextBackground = textBackground;
        onReady ??= new UnityEngine.Events.UnityEvent();
    }

    /// <summary>
    /// A button added in code to an object not made for it (the roles copy the HUD's use button and add one, then
    /// turn it off and on to run this) gets on enabling the parts its Update reads: a canvas group, a canvas, and
    /// its countdown text with the text's background.
    /// </summary>
    private void OnEnable()
    {
        if (cooldownText != null || GetComponent<CanvasGroup>() != null) return;
        gameObject.AddComponent<CanvasGroup>();
        if (GetComponent<Canvas>() == null) gameObject.AddComponent<Canvas>();
        var background = new GameObject(name + " Timer Background");
        background.transform.SetParent(transform, false);
        var timer = new GameObject(name + " Timer");
        timer.transform.SetParent(transform, false);
        SetUpParts(timer.AddComponent<TextMeshProUGUI>(), background.AddComponent<Image>());
    }

    /// <summary>Aims the button at the target; it is clickable only on a target its predicate accepts.</summary>
    public void SetTarget(object target)
    {
        targetUpdater.currentTarget = target;
        Interactable = target != null && (TargetPredicate == null || TargetPredicate(this)) && !IsLocked;
    }

    /// <summary>Starts the button's ability: it lasts AbilityDuration seconds, then the button cools down.</summary>
    public void StartAbility()
    {
        if (AbilityDuration <= 0f)
        {
            OnAbilityEnd?.Invoke();
            StartCooldown();
            return;
        }

        Lock();
        Utilities.CoroutineHandler.Start(RunAbility());
    }

    private IEnumerator RunAbility()
    {
        yield return new WaitForSeconds(AbilityDuration);
        if (this == null) yield break;
        OnAbilityEnd?.Invoke();
        Unlock();
        StartCooldown();
    }

    /// <summary>Locks the button: it can't be used until unlocked.</summary>
    public void Lock()
    {
        IsLocked = true;
        Interactable = false;
    }

    public void Unlock()
    {
        IsLocked = false;
        Interactable = true;
    }

    /// <summary>Puts the button back as new: unlocked, ready, with no status.</summary>
    public void ResetButton()
    {
        ResetCooldown();
        Unlock();
        SetStatusText(string.Empty);
    }

    /// <summary>The button shows but can't be used (Enable undoes it).</summary>
    public void Disable() => Interactable = false;

    public void Enable()
    {
        if (!IsLocked) Interactable = true;
    }

    /// <summary>Takes the button off the HUD.</summary>
    public void RemoveButton() => Destroy(gameObject);

    /// <summary>Shows the status text under the button (for the seconds given; 0 keeps it).</summary>
    public void SetStatusText(string text, Status kind = Status.None, float seconds = 0f)
    {
        StatusText = text ?? string.Empty;
        StatusKind = kind;
        statusUntil = seconds > 0f ? Time.time + seconds : float.MaxValue;
        if (txt_electricity != null) txt_electricity.text = StatusText;
    }

    /// <summary>Shows the status text for the seconds given, then clears it.</summary>
    public void StartStatusTimeout(string text, float seconds = 2f)
    {
        SetStatusText(text, Status.None, seconds);
        Utilities.CoroutineHandler.Start(ClearStatusLater(seconds));
    }

    private IEnumerator ClearStatusLater(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        if (this != null && Time.time >= statusUntil) SetStatusText(string.Empty);
    }

    /// <summary>Makes the ability usable again: the button shows, clickable.</summary>
    public void EnableAbility() => Activate();

    /// <summary>Ends the countdown at once.</summary>
    public void ResetCooldown(float? nextCooldown = null)
    {
        if (nextCooldown.HasValue) DefaultCooldown = nextCooldown.Value;
        InternalCooldown = 0f;
    }

    /// <summary>Colours the countdown's text.</summary>
    public void TimerTextColor(Color color)
    {
        if (cooldownText != null) cooldownText.color = color;
    }

    /// <summary>Hides this button and shows the other in its place.</summary>
    public void SwapAndShowButton(UIButton other)
    {
        if (other == null) return;
        other.transform.position = transform.position;
        gameObject.SetActive(false);
        other.gameObject.SetActive(true);
    }

    private IEnumerator CountDown()
    {
        while (InternalCooldown > 0f)
        {
            yield return null;
            if (this == null) yield break;
            if (!Paused) InternalCooldown -= Time.deltaTime;
        }

        countingDown = false;
        if (this == null) yield break;
        if (InternalCooldown <= 0f)
        {
            InternalCooldown = 0f;
            if (cool != null) cool.enabled = false;
            OnCooldownOver?.Invoke();
        }
    }

    /// <summary>Seconds a hold-behaviour button is held before it fires.</summary>
    public const float HoldBehaviorSeconds = 1f;

    /// <summary>How the button reacts to a touch: at once, or once held.</summary>
    public TouchButton.EButtonBehavior InputBehavior { get; private set; }

    /// <summary>The role the button is set for.</summary>
    public string RoleId { get; private set; }

    /// <summary>Raised on a click.</summary>
    public UnityEngine.Events.UnityEvent OnButtonClick => OnClick;

    public void UpdateInputBehavior(TouchButton.EButtonBehavior behavior)
    {
        InputBehavior = behavior;
        MaxHoldTime = behavior == TouchButton.EButtonBehavior.Hold ? HoldBehaviorSeconds : 0f;
    }

    /// <summary>Sets the button for the role: it is labelled with the role (or its team).</summary>
    public void SetButtonForRole(string roleId, RoleNameType nameType)
    {
        RoleId = roleId;
        SetText(nameType == RoleNameType.Team ? roleId + " Team" : roleId);
    }

    /// <summary>Sets the full cooldown, and counts down from the seconds given (none when 0).</summary>
    public void SetCooldown2(int seconds, int fullSeconds)
    {
        DefaultCooldown = fullSeconds;
        if (seconds > 0) StartCooldown(seconds);
        else ResetCooldown();
    }

    /// <summary>The Unity button under the game's button.</summary>
    public Button GetDefaultButton() => Button;

    /// <summary>The seconds left of the countdown.</summary>
    public float GeTTimer() => CooldownInSeconds;

    /// <summary>Shows the text on the countdown (empty hides it).</summary>
    public void SetCooldownText(string text)
    {
        if (cooldownText == null) return;
        cooldownText.text = text;
        cooldownText.gameObject.SetActive(!string.IsNullOrEmpty(text));
    }

    /// <summary>Raised as a countdown is about to start.</summary>
    public event Action OnPreStartCooldown;

    /// <summary>The seconds left of the countdown.</summary>
    public float CooldownTimer => CooldownInSeconds;

    /// <summary>Colours the button's fill (its countdown picture).</summary>
    public void SetFill(Color color)
    {
        var image = cool != null ? cool : GetComponent<Image>();
        if (image != null) image.color = color;
    }

    /// <summary>Whether the button's action has something to act on now.</summary>
    public bool canInteract { get; private set; }

    /// <summary>The button's caption.</summary>
    public TMP_Text buttonText => Label;

    /// <summary>The Unity button under the game's button.</summary>
    public Button ButtonRef => Button;

    /// <summary>The key label on the button; null while it has none.</summary>
    public Objects.HideTextOnClickUIKeybind Keybind { get; private set; }

    /// <summary>How the button glows once ready: from start to end seconds, between the two intensities.</summary>
    public (float start, float end, float minIntensity, float maxIntensity) GlowTimeFrame { get; private set; } = (0f, 1f, 1f, 1.5f);

    /// <summary>
    /// Sets whether there is something to act on, and whether the button is active (it can be
    /// pressed when either holds); a warning tints it red.
    /// </summary>
    public void SetButtonState(bool canInteract, bool isActive, bool isWarning = false)
    {
        this.canInteract = canInteract;
        Interactable = canInteract || isActive;
        SetColor(isWarning ? Color.red : Interactable ? Color.white : Color.gray);
    }

    public void SetKeybind(Objects.HideTextOnClickUIKeybind keybind)
    {
        Keybind = keybind;
        keybind?.Attach(this);
    }

    public void SetGlowTimeFrame(float start = 0f, float end = 1f, float minIntensity = 1f, float maxIntensity = 1.5f)
    {
        if (!glowHooked)
        {
            glowHooked = true;
            OnCooldownOver += () => StartCoroutine(Glow());
        }
        GlowTimeFrame = (start, end, minIntensity, maxIntensity);
    }

    private bool glowHooked;

    /// <summary>Pulses the button's size between the intensities over the glow time frame.</summary>
    private IEnumerator Glow()
    {
        var frame = GlowTimeFrame;
        yield return new WaitForSeconds(frame.start);
        for (float time = 0f; time < frame.end - frame.start; time += Time.deltaTime)
        {
            float intensity = Mathf.Lerp(frame.minIntensity, frame.maxIntensity, (Mathf.Sin(time * Mathf.PI * 2f) + 1f) / 2f);
            transform.localScale = Vector3.one * intensity;
            yield return null;
        }
        transform.localScale = Vector3.one;
    }
}
