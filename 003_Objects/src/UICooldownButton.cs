/*
 * A UI button that counts a cooldown down and becomes clickable only when ready. The Cooldown
 * setter sets the live and default values and whether the timer text shows. ReduceCooldown
 * subtracts elapsed amounts, scaled by the doubleCooldown and hp1 flags, unless overrideCooldown
 * is set. State derives Paused, CoolingDown or Ready, and Interactable needs both AllowClick and
 * Ready. Update runs every frame. It switches child canvases with visibility, toggles sibling
 * objects and fills text and sprite for the Port, Rocket and Ghost buttons. It then picks theme
 * states and, on reaching Ready, may fire onReady and darkens the backgrounds.
 */
using System;
using System.Reflection;
using Beebyte.Obfuscator;
using CodeStage.AntiCheat.ObscuredTypes;
using Handlers;
using Handlers.GameHandlers.PlayerHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public partial class UICooldownButton : UIButton
{
    /// <summary>
    /// Paused outranks the remaining time; see State.
    /// </summary>
    public enum CooldownState
    {
        Paused,
        CoolingDown,
        Ready
    }

    [SerializeField] public TextMeshProUGUI cooldownText;
    /// <summary>
    /// Last value passed to the Cooldown setter. ReduceCooldown leaves it untouched, so it keeps
    /// the full length while the live value drops.
    /// </summary>
    [NonSerialized] public ObscuredFloat DefaultCooldown;

    /// <summary>
    /// Set from outside. It takes priority in State, so a paused button is never Ready, even at
    /// zero time left, and Update shows a per-button message instead of the count.
    /// </summary>
    [NonSerialized] public bool Paused;

    /// <summary>
    /// Set only by the Cooldown setter: false for zero, true otherwise. The end of Update hides
    /// cooldownTextBackground while it is false.
    /// </summary>
    [NonSerialized] public bool ShowCooldown;

    /// <summary>
    /// Latch that lets onReady fire once per arrival at Ready. It is set on every Ready frame and
    /// cleared on every other frame.
    /// </summary>
    private bool triggeredOnReady;

    /// <summary>
    /// Remaining time. ReduceCooldown does not clamp it, so it can go below zero, and State treats
    /// any value at or below zero as Ready.
    /// </summary>
    private ObscuredFloat InternalCooldown;
    public Image topLayerImage;
    public Image cooldownTextBackground;

    /// <summary>
    /// Invoked from Update on the first Ready frame, but only while one of the interactable
    /// overrides is set. Its inspector listeners also decide whether enabling Interactable clears
    /// the cooldown.
    /// </summary>
    public UnityEvent onReady;

    /// <summary>
    /// When true, ReduceCooldown returns without changing the remaining time.
    /// </summary>
    [Obfuscation(Exclude = false)] [ReplaceLiteralsWithName]
    public ObscuredBool overrideCooldown;

    /// <summary>
    /// When true, each reduction is multiplied by the first player's timeScale.
    /// </summary>
    [Obfuscation(Exclude = false)] [ReplaceLiteralsWithName]
    public ObscuredBool doubleCooldown;

    /// <summary>
    /// When true, each reduction is halved, after any timeScale scaling.
    /// </summary>
    [Obfuscation(Exclude = false)] [ReplaceLiteralsWithName]
    public ObscuredBool hp1;

    [Obfuscation(Exclude = false)] [ReplaceLiteralsWithName]
    private ObscuredFloat hp2;

    /// <summary>
    /// Assigning also resets DefaultCooldown. Assigning 0 hides the timer text background on the
    /// next Update.
    /// </summary>
    public ObscuredFloat Cooldown
    {
        get => InternalCooldown;
        set
        {
            switch ((float)value)
            {
                case 0:
                    ShowCooldown = false;
                    break;
                default:
                    ShowCooldown = true;
                    break;
            }

            InternalCooldown = value;
            DefaultCooldown = value;
        }
    }

    /// <summary>
    /// Last value given to the Interactable setter. The getter still needs Ready as well.
    /// </summary>
    private ObscuredBool AllowClick;

    /// <summary>
    /// Set by SetupTargetPredicate or ForceInteractable. Together with the in-cooldown override, it
    /// only decides whether onReady fires in Update.
    /// </summary>
    private bool interactableOverride;

    private bool interactableOverrideEvenInCooldown;

    public void ReduceCooldown(float _value)
    {
        // PlayerList must hold at least one entry, because index 0 is read before any flag is
        // checked.
        GameProperties gameProperties = SingletonComponent<GameProperties>.instance;
        ScriptablePlayer sp = gameProperties.PlayerList[0];
        switch ((bool)overrideCooldown)
        {
            case true:
                return;
            default:

            {
                switch ((bool)doubleCooldown)
                {
                    case true:
                        _value *= (float)sp.timeScale;
                        break;
                }

                switch ((bool)hp1)
                {
                    case true:
                        _value /= 2f;
                        break;
                }

                // Example: _value 1 with doubleCooldown, timeScale 2 and hp1 set gives 1 × 2 / 2 =
                // 1 removed. With neither flag, 1 is removed as given.
                InternalCooldown -= _value;

                break;
            }
        }
    }

    /// <summary>
    /// For the Port, Rocket and Ghost buttons, Update replaces this sprite on each visible frame,
    /// and a CommonReferences component swaps topLayerImage itself. So a value set here may not
    /// last.
    /// </summary>
    public override Sprite Sprite
    {
        get => topLayerImage.sprite;
        set
        {
            topLayerImage.sprite = value;

            // The text background's colouring is reapplied only when a ThemeSystem instance
            // exists.
            if (ThemeSystem.instance)
            {
                ThemeSystem.ApplyColoring2(cooldownTextBackground, true);
            }
        }
    }

    public CooldownState State
    {
        get
        {
            CooldownState cooldownState;
            // Example: Paused false with Cooldown 2.5 gives CoolingDown. Cooldown 0 or -0.1 gives
            // Ready. Paused true gives Paused whatever time is left.
            cooldownState = Paused
                ? CooldownState.Paused
                : Cooldown > 0
                    ? CooldownState.CoolingDown
                    : CooldownState.Ready;

            return cooldownState;
        }
    }

    public bool InteractableOverrideEvenInCooldown => interactableOverrideEvenInCooldown;

    public override bool Interactable
    {
        // Even with AllowClick true, the button reports not interactable until it is Ready, so it
        // cannot be clicked mid-cooldown or while paused.
        get => AllowClick && State == CooldownState.Ready;

        set
        {
            AllowClick = value;

            switch (value)
            {
                // Enabling a button whose onReady has inspector-set listeners clears its cooldown,
                // making it Ready at once and hiding the timer background. Listeners added at
                // runtime are not counted by GetPersistentEventCount.
                case true when onReady.GetPersistentEventCount() > 0:
                    Cooldown = 0;
                    break;
            }

            switch (ThemeHandler.GetUITheme())
            {
                case "Experimental":
                    // Only the Experimental theme recolours the text here. State is read after the
                    // possible reset above, so enabling such a button picks the end colour.
                    cooldownText.color = State == CooldownState.Paused
                        ? Theme.instance.buttons.cooldownButton.startColor
                        : State == CooldownState.Ready
                            ? Theme.instance.buttons.cooldownButton.endColor
                            : Theme.instance.buttons.cooldownButton.cooldownColor;
                    return;
                default:
                    return;
            }
        }
    }

    public override bool Visible
    {
        // Visibility is the CanvasGroup alpha, so a CanvasGroup must be on this object. Hiding
        // also stops it catching raycasts.
        get => GetComponent<CanvasGroup>().alpha > 0;

        set
        {
            GetComponent<CanvasGroup>().alpha = value ? 1 : 0;
            GetComponent<CanvasGroup>().blocksRaycasts = value;

            switch (ThemeHandler.GetUITheme())
            {
                // In the Experimental theme, hiding switches the text to the invisible colour.
                // Showing leaves the colour for Interactable or Update to set.
                case "Experimental" when value == false:
                    cooldownText.color = Theme.instance.buttons.cooldownButton.invisibleColor;
                    return;
                default:
                    return;
            }
        }
    }

    /// <summary>Sets target according to predicate for making this button always active even if it does not have any children with Component attached to them</summary>
    /// <param name="predicate">Optional Expression</param>
    /// <typeparam name="T">Component used</typeparam>
    public override void SetupTargetPredicate<T>(Func<T, bool> predicate = null)
    {
        // Set before searching, so even when nothing matches, onReady can still fire when the
        // button becomes Ready.
        interactableOverride = true;
        
        // Searches this button's siblings, including inactive ones, for a single T. A predicate
        // narrows the matches. More than one match throws; none leaves the target graphic as it is.
        var components = transform.parent.GetComponentsInChildren<T>(true);
        
        switch (predicate)
        {
            case not null:
                components = Array.FindAll(components, component => predicate(component));
                break;
        }
        
        switch (components.Length)
        {
            case 0:
                return;
            case > 1:
                throw new Exception("There is more than 1 " + typeof(T).Name);
        }

        // The one match's Graphic becomes the button's target graphic. If that object carries no
        // Graphic, the target becomes null.
        button.targetGraphic = components[0].GetComponent<Graphic>();
    }

    /// <summary>
    /// Affects only whether onReady fires in Update. The Interactable getter ignores it.
    /// </summary>
    public void ForceInteractable(bool state)
    {
        interactableOverride = state;
    }

    /// <summary>
    /// Also read through InteractableOverrideEvenInCooldown. In Update it plays the same
    /// onReady-enabling role as the other override.
    /// </summary>
    public void ForceInteractableEvenInCooldown(bool state)
    {
        interactableOverrideEvenInCooldown = state;
    }

    // Update is called once per frame
    protected void Update()
    {
        // While the Optimizer reports invisible and the button is hidden, every child canvas,
        // inactive ones included, is switched off and the rest of the frame is skipped.
        if (Optimizer.IsInvisible())
        {
            switch (Visible)
            {
                case false:
                {
                    Canvas[] canvases = GetComponentsInChildren<Canvas>(true);
                    foreach (var c in canvases)
                    {
                        if (!c) continue;
                        c.enabled = false;
                    }
                    return;
                }
            }
        }

        // A visible button re-enables every child canvas each frame. A hidden button outside the
        // invisible mode keeps its canvases as they are and still runs the rest of Update.
        switch (Visible)
        {
            case true:
                Canvas[] canvases = GetComponentsInChildren<Canvas>(true);
                foreach (var c in canvases)
                {
                    if (!c) continue;
                    c.enabled = true;
                }
                break;
        }

        // Re-enabled every frame, so disabling the Button component from elsewhere lasts only
        // until the next Update.
        button.enabled = true;

        CommonReferences reference;

        {
            // Walks the parent's children. Each other sibling whose TransformState has changeState
            // false is deactivated, and so is its first child under the same rule. This object is
            // activated under that rule. Objects without a TransformState are left as they are.
            for (var i = 0; i < transform.parent.childCount; i++)
            {
                Transform child = transform.parent.GetChild(i);
                if (child.gameObject != gameObject)
                {
                    if (child.transform.GetComponent<TransformState>() && 
                        child.transform.GetComponent<TransformState>().
                            changeState == false)
                    {
                        child.gameObject.SetActive(false);
                    }

                    // Every other sibling must have at least one child, since GetChild(0) is
                    // called on it whatever its TransformState.
                    Transform cGChild = child.GetChild(0);

                    if (cGChild.gameObject != child.gameObject)
                    {
                        if (cGChild.transform.GetComponent<TransformState>() && 
                            cGChild.transform.GetComponent<TransformState>().
                                changeState == false)
                        {
                            cGChild.gameObject.SetActive(false);
                        }
                    }
                }

                if (child.gameObject == gameObject)
                {
                    if (child.transform.GetComponent<TransformState>() && 
                        child.transform.GetComponent<TransformState>().
                            changeState == false)
                    {
                        child.gameObject.SetActive(true);
                    }
                }
            }


            // May be null. Each later use of reference checks for that first.
            reference = GetComponent<CommonReferences>();

            if (State == CooldownState.Ready)
            {
                // A Canvas must exist under the text's parent, inactive ones included, for this
                // enable to succeed.
                cooldownText.transform.parent.GetComponentInChildren<Canvas>(true).enabled = true;
                switch (reference)
                {
                    // The mask graphic and content fitting come back only when CommonReferences is
                    // present and both a Mask and a ContentSizeFitter are found.
                    case not null when cooldownText.transform.parent.GetComponentInChildren<Mask>() &&
                                       cooldownText.GetComponent<ContentSizeFitter>():
                        cooldownText.transform.parent.GetComponentInChildren<Mask>().showMaskGraphic = true;
                        cooldownText.GetComponent<ContentSizeFitter>().enabled = true;
                        break;
                }
            }
        }

        // cooldown based button component stuff
        {  
            // When CommonReferences is present, its TopLayerImage replaces topLayerImage every
            // frame, ahead of the sprite updates below.
            switch (reference)
            {    
                case not null:
                    topLayerImage = reference.TopLayerImage;
                    break;
            }

            // The branch is chosen by the text object's name. Port, Rocket and Ghost use
            // scriptablePorts entries 0, 1 and 2, so the array must hold at least three. Any other
            // name skips straight to theming.
            switch (cooldownText.name)
            {
                case "Port Cooldown":

                    switch (Visible)
                    {
                        case true:

                            switch (topLayerImage)
                            {
                                case not null:
                                    topLayerImage.sprite = SingletonComponent<GameProperties>.instance.scriptablePorts[0].Image;
                                    break;
                            }

                            switch (Paused)
                            {
                                default:
                                    // Example: Cooldown 2.3 shows 3 through CeilToInt, and 0 or
                                    // below shows READY. A paused Port button shows the driver
                                    // message instead.
                                    cooldownText.text =
                                        Cooldown > 0 ? Mathf.CeilToInt(Cooldown).ToString() : "READY";
                                    break;

                                case true:
                                    cooldownText.text = "INVALID\nDRIVER";
                                    break;
                            }

                            ScriptablePlayer[] pl = SingletonComponent<GameProperties>.instance.PlayerList;
                            // With exactly seven players and the first one's userId 0, the port
                            // visual's timeScale is set to 1.5 on every visible frame. This method
                            // never sets it back.
                            switch (pl.Length == 7 && pl[0].userId == 0)
                            {
                                case true:
                                    SingletonComponent<GameProperties>.instance.portVisual.timeScale = 1.5f;
                                    break;
                            }

                            break;

                        // Hidden: the text is cleared and made transparent, and the top image is
                        // emptied and disabled. On a Ready frame the block further down rewrites
                        // the text to READY, resets its colour and re-enables the image. So this
                        // clearing only holds while cooling down or paused.
                        case false:
                            cooldownText.text = "";
                            var color = cooldownText.color;
                            color.a = 0;
                            cooldownText.color = color;
                            switch (topLayerImage)
                            {
                                case not null:
                                    topLayerImage.sprite = null;
                                    topLayerImage.enabled = false;
                                    break;
                            }

                            break;
                    }

                    break;

                case "Rocket Cooldown":

                    switch (Visible)
                    {
                        case true:

                            switch (topLayerImage)
                            {
                                case not null:
                                    topLayerImage.sprite = SingletonComponent<GameProperties>.instance.scriptablePorts[1].Image;
                                    break;
                            }

                            switch (Paused)
                            {
                                default:
                                    cooldownText.text =
                                        Cooldown > 0 ? Mathf.CeilToInt(Cooldown).ToString() : "READY";
                                    break;

                                case true:
                                    // A paused Rocket button shows the location message in place
                                    // of the count.
                                    cooldownText.text = "INVALID\nLOCATION";
                                    break;
                            }

                            break;

                        case false:
                            cooldownText.text = "";
                            switch (topLayerImage)
                            {
                                case not null:
                                    topLayerImage.sprite = null;
                                    topLayerImage.enabled = false;
                                    break;
                            }

                            break;
                    }

                    break;

                case "Ghost Cooldown":

                    switch (Visible)
                    {
                        case true:

                            switch (topLayerImage)
                            {
                                case not null:
                                    topLayerImage.sprite = SingletonComponent<GameProperties>.instance.scriptablePorts[2].Image;
                                    break;
                            }

                            // Paused with no target shows the find-target message. Unpaused shows
                            // the count as for the other buttons.
                            switch (Paused && SingletonComponent<LocalPlayer>.instance.target == null)
                            {
                                default:
                                    cooldownText.text =
                                        Cooldown > 0 ? Mathf.CeilToInt(Cooldown).ToString() : "READY";
                                    break;

                                case true:
                                    cooldownText.text = "FIND\nTARGET";
                                    break;
                            }

                            // Runs after the first check, so a paused button that has a target
                            // ends up with the invalid-target message.
                            switch (Paused && SingletonComponent<LocalPlayer>.instance.target)
                            {
                                case true:
                                    cooldownText.text = "INVALID\nTARGET";
                                    break;
                            }

                            break;

                        case false:
                            cooldownText.text = "";
                            switch (topLayerImage)
                            {
                                case not null:
                                    topLayerImage.sprite = null;
                                    topLayerImage.enabled = false;
                                    break;
                            }

                            break;
                    }

                    break;
            }

            ThemeHandler themeHandler = GetComponent<ThemeHandler>();

            // Both theme states become ReadyButton only when Interactable is true, which already
            // implies Ready. Every other case uses CooldownText. A missing ThemeHandler leaves
            // theming untouched.
            switch (Interactable)
            {
                case true:
                {
                    switch (State)
                    {
                        case CooldownState.Paused:
                            switch (themeHandler)
                            {
                                case not null:
                                    themeHandler.themeType = ThemeHandler.ThemeType.Button;
                                    themeHandler.lightState = ThemeHandler.StateType.CooldownText;
                                    themeHandler.darkState = ThemeHandler.StateType.CooldownText;
                                    break;
                            }

                            break;
                        case CooldownState.CoolingDown:
                            switch (themeHandler)
                            {
                                case not null:
                                    themeHandler.themeType = ThemeHandler.ThemeType.Button;
                                    themeHandler.lightState = ThemeHandler.StateType.CooldownText;
                                    themeHandler.darkState = ThemeHandler.StateType.CooldownText;
                                    break;
                            }

                            break;
                        case CooldownState.Ready:
                            switch (themeHandler)
                            {
                                case not null:
                                    themeHandler.themeType = ThemeHandler.ThemeType.Button;
                                    themeHandler.lightState = ThemeHandler.StateType.ReadyButton;
                                    themeHandler.darkState = ThemeHandler.StateType.ReadyButton;
                                    break;
                            }

                            break;
                    }

                    break;
                }

                case false:
                {
                    switch (themeHandler)
                    {
                        case not null:
                            themeHandler.themeType = ThemeHandler.ThemeType.Button;
                            themeHandler.lightState = ThemeHandler.StateType.CooldownText;
                            themeHandler.darkState = ThemeHandler.StateType.CooldownText;
                            break;
                    }

                    break;
                }
            }
        }

        // ready button specific code
        {
            switch (State)
            {
                case CooldownState.Ready:
                {
                    // onReady fires only when one of the two overrides is set and the latch is
                    // clear. The latch is set below on every Ready frame, whether or not anything
                    // fired.
                    if ((interactableOverrideEvenInCooldown || interactableOverride) && triggeredOnReady == false)
                        onReady.Invoke();
                    cooldownText.text = "READY";

                    // The theme's ReadyButton colour is the default. For the three named buttons
                    // the ports are scanned, and the port named FiveColored supplies the colour,
                    // but only for the Port button.
                    var color = Theme.instance.buttons.ReadyButton;
                    switch (cooldownText.name)
                    {
                        case "Port Cooldown" or "Rocket Cooldown" or "Ghost Cooldown":
                        {
                            ScriptablePort[] ports = GameObject.FindObjectOfType<GameProperties>().scriptablePorts;
                            foreach (ScriptablePort port in ports)
                            {
                                switch (port.name)
                                {
                                    case "FiveColored":
                                        switch (cooldownText.name)
                                        {
                                            case "Port Cooldown":
                                                color = port.readyColor;
                                                break;
                                        }

                                        break;
                                }
                            }

                            break;
                        }
                    }
                    cooldownText.color = color;

                    switch (topLayerImage)
                    {
                        case not null:
                            topLayerImage.enabled = true;
                            break;
                    }

                    // Holds until a non-Ready frame clears it, so repeated Ready frames do not
                    // fire onReady again.
                    triggeredOnReady = true;


                    // Ready darkens each background image and the text background to
                    // half-transparent black. The non-Ready branch restores white and theme
                    // colouring.
                    switch (reference)
                    {
                        case not null:
                            foreach (var image in reference.BackgroundImages)
                            {
                                switch (image)
                                {
                                    case not null:
                                        image.color = new Color(0, 0, 0, 0.5f);
                                        break;
                                }
                            }
                            break;
                    }

                    switch (cooldownTextBackground)
                    {
                        case not null:
                            cooldownTextBackground.color = new Color(0, 0, 0, 0.5f);
                            break;
                    }
                    break;
                }

                // Any non-Ready state clears the latch so onReady can fire on the next arrival at
                // Ready. It also hides the top image and undoes the darkened backgrounds.
                default:
                {
                    triggeredOnReady = false;
                    switch (topLayerImage)
                    {
                        case not null:
                            topLayerImage.enabled = false;
                            break;
                    }

                    switch (reference)
                    {
                        case not null:
                            foreach (var image in reference.BackgroundImages)
                            {
                                switch (image)
                                {
                                    case not null:
                                        image.color = Color.white;
                                        break;
                                }
                            }
                            break;
                    }

                    switch (cooldownTextBackground)
                    {
                        case not null:
                            ThemeSystem.ApplyColoring2(cooldownTextBackground);
                            break;
                    }
                    break;
                }
            }

            // for hiding text if cooldown is inactive
            cooldownTextBackground.gameObject.SetActive(ShowCooldown == true);
        }
    }
}
