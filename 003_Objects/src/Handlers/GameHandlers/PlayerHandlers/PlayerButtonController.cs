/*
 * Keeps the HUD's action buttons and texts in name-keyed dictionaries. The Register methods
 * instantiate a prefab for each kind of button, parent it to an anchor transform, set its keybind
 * and usability, and refuse a name already taken. Each frame Update recomputes the use button's
 * usability from the interactables in reach. When an input manager exists, Update also clicks each
 * registered button whose key went down, through ClickButton, which gates clicks by
 * DisableButtons. A counter text is shown, bounced and hidden through LaunchCounter and
 * StopCounter with its own coroutines. Buttons and texts leave the dictionaries only through the
 * Delete methods, which also destroy their objects.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// A singleton, so other code reaches this one instance and its registered buttons through the
    /// Singleton base.
    /// </summary>
    public class PlayerButtonController : Singleton<PlayerButtonController>
    {
        /// <summary>
        /// Hands out the live dictionary itself, not a copy; entries added or removed through it
        /// skip Register's prefab setup and the Delete methods' destruction.
        /// </summary>
        public Dictionary<string, UIButton> RegisteredButtonList => RegisteredButtons;

        /// <summary>
        /// Key of the use button made in Start; Update looks it up every frame to drive its
        /// usability, so a button registered under this name before Start gets that treatment and
        /// Start adds no listener to it.
        /// </summary>
        public const string USE_BUTTON_NAME = "use";

        public const string MINIMAP_BUTTON_NAME = "minimap";

        #region Internal Refs

        [Header("Refs")]
        [SerializeField] private Transform playerNamesParent;

        /// <summary>
        /// Parents for the registered buttons; MoveButtonToAnchor puts each button at its anchor's
        /// local origin, and GetButtonFromAnchor finds a button by this parent.
        /// </summary>
        [Header("Anchors")]
        [SerializeField] private Transform _minimapAnchor;
        [SerializeField] private Transform _primaryRoleActionAnchor;
        [SerializeField] private Transform _secondaryRoleActionAnchor;
        [SerializeField] private Transform _tertiaryRoleActionAnchor;
        [SerializeField] private Transform _useAnchor;
        [SerializeField] private Transform _reportAnchor;
        [SerializeField] private Transform _joystickAnchor;
        [SerializeField] private Transform _fartAnchor;

        [Header("Specific UI")]
        [SerializeField] private Transform _gameModeOverlayParent;

        [Header("Mobile Anchors")]
        [SerializeField] private Transform _primaryRoleActionMobileAnchor;
        [SerializeField] private Transform _secondaryRoleActionMobileAnchor;
        [SerializeField] private Transform _tertiaryRoleActionMobileAnchor;
        [SerializeField] private Transform _useMobileAnchor;
        [SerializeField] private Transform _reportMobileAnchor;
        [SerializeField] private Transform _joystickMobileAnchor;
        [SerializeField] private Transform _fartMobileAnchor;
        [SerializeField] private Transform _minimapMobileAnchor;

        /// <summary>
        /// The canvas group's alpha shows or hides the counter, and the text's transform is what
        /// the bounce scales.
        /// </summary>
        [Header("Counter")]
        [SerializeField] private CanvasGroup counterCanvas;
        [SerializeField] private TextMeshProUGUI counterText;

        /// <summary>
        /// Bounce tuning for C_CounterTextEffect_Bounce: the scale is bounceValueStart plus the
        /// curve's value times bounceScale, sampled over bounceDuration seconds of scaled time.
        /// </summary>
        [SerializeField] private float counterEffect_bounceValueStart;
        [SerializeField] private float counterEffect_bounceDuration;
        [SerializeField] private float counterEffect_bounceScale;

        [SerializeField] private AnimationCurve counterEffect_bounceCurve;

        /// <summary>
        /// Public so other code can pick icons from here; Start puts useSprite on the use button
        /// only when it is set, leaving the prefab's sprite otherwise.
        /// </summary>
        [Header("Sprites")]
        public Sprite enterVentSprite;
        public Sprite exitVentSprite;
        public Sprite killSprite;
        public Sprite sabotageSprite;
        public Sprite useSprite;
        public Sprite reportSprite;
        public Sprite sampleSprite;
        public Sprite morphSprite;
        public Sprite eatSprite;
        public Sprite silenceSprite;
        public Sprite mediateSprite;
        public Sprite mediatingSprite;
        public Sprite investigateSprite;
        public Sprite infectSprite;
        public Sprite zoomSprite;
        public Sprite zoomOutSprite;
        public Sprite scanSprite;
        public Sprite notesSprite;
        public Sprite vampireSprite;
        public Sprite pitchforkSprite;
        public Sprite forensicsSprite;
        public Sprite spectateInSprite;
        public Sprite spectateOutSprite;
        public Sprite spectateNextSprite;
        public Sprite openDoorSprite;
        public Sprite closeDoorSprite;
        public Sprite knockSprite;
        public Sprite heliumSprite;
        public Sprite bombSprite;
        public Sprite fogInSprite;
        public Sprite fogOutSprite;
        public Sprite ninjaSprite;
        public Sprite dragSprite;
        public Sprite dropSprite;
        public Sprite invisibilitySprite;
        public Sprite astralSprite;
        public Sprite pelicanSprite;
        public Sprite mummyTransformSprite;
        public Sprite mummyTransformBackSprite;
        public Sprite thrallGrabSprite;
        public Sprite thrallLetGoSprite;
        public Sprite esperPsychicAttack;
        public Sprite esperDeathCount;
        public Sprite stalkSprite;
        public Sprite whisperSprite;
        public Sprite detectCorruptionSprite;
        public Sprite sameCorruptionSprite;
        public Sprite differentCorruptionSprite;
        public Sprite compareCorruptionSprite;
        public Sprite ritualSprite;
        public Sprite corruptSprite;
        public Sprite detectCrowTargetsSprite;
        public Sprite expelSoulsSprite;
        public Sprite markHauntSprite;
        public Sprite chickenFinishSprite;
        public Sprite chickenReviveSprite;
        public Sprite cupidMarkSprite;
        public Sprite cupidRemoveMarkSprite;
        public Sprite implantSprite;
        public Sprite collectSprite;
        public Sprite implantKillSprite;
        public Sprite parasiteSprite;
        public Sprite droneTransformSprite;
        public Sprite owlPickPocket;
        public Sprite owlMoveSpeed;
        public Sprite owlReroll;
        public Sprite sniperAimSprite;
        public Sprite sniperAimOffSprite;
        public Sprite sniperShootSprite;
        public Sprite survivalistHideSprite;
        public Sprite killInactiveSprite;
        public Sprite scanOffSprite;
        public Sprite mimeMarkSprite;
        public Sprite mimeSprite;
        public Sprite exitDreamSprite;
        public Sprite ravenKill;
        public Sprite lucidDreamerTeleport;
        public Sprite hawkAtomicBreath;
        public Sprite sensorSprite;
        public Sprite monsterScent;
        public Sprite monsterSpeedBoost;
        public Sprite witchDoctorEyeClosed;
        public Sprite witchDoctorEyeOpen;
        public Sprite cuckooLayEgg;
        public Sprite cuckooEggCounter;

        #endregion Internal Refs

        /// <summary>
        /// One prefab per button kind; each must carry, on its root object, the component its
        /// Register method asks for.
        /// </summary>
        [Space(10)]
        [SerializeField] private GameObject buttonPrefab;
        [SerializeField] private GameObject miniMapButtonPrefab;
        [SerializeField] private GameObject cooldownButtonPrefab;
        [SerializeField] private GameObject cooldownCounterButtonPrefab;
        [SerializeField] private GameObject gaugeButtonPrefab;
        [SerializeField] private GameObject counterButtonPrefab;
        [SerializeField] private GameObject chargeButtonPrefab;
        [SerializeField] private GameObject HUDTextPrefab;
        [SerializeField] private GameObject joystickPrefab;
        /// <summary>
        /// Not serialized, so it starts null each run; JoystickPreferred does nothing until it is
        /// assigned.
        /// </summary>
        [System.NonSerialized] public Joystick joystick;
        [SerializeField] private GameObject fartMobileButtonPrefab;
        [System.NonSerialized] public FartMobileButton fartMobileButton;

        /// <summary>
        /// Name to button: the record that Update, the lookups and the Delete methods all go
        /// through. Each name maps to its own instantiated button.
        /// </summary>
        private readonly Dictionary<string, UIButton> RegisteredButtons = new Dictionary<string, UIButton>();

        /// <summary>
        /// Always false, so InteractableInReach is gated only by
        /// Interactable.disableAllInteractables.
        /// </summary>
        public static bool InteractablesDisabled => false;

        public static bool PelicanDisabled => false;

        private bool disableButtons = false;
        /// <summary>
        /// Setting this changes no existing button's Interactable. It is read when a button
        /// registers and when Update rates the use button. ClickButton also reads it and, while it
        /// is true, ignores both clicks and keys.
        /// </summary>
        public bool DisableButtons
        {
            get { return disableButtons; }
            set
            {
                disableButtons = value;
            }
        }

        public Transform PlayerNamesParent => playerNamesParent;
        public Transform primaryRoleActionAnchor => _primaryRoleActionAnchor;
        public Transform secondaryRoleActionAnchor => _secondaryRoleActionAnchor;
        public Transform tertiaryRoleActionAnchor => _tertiaryRoleActionAnchor;
        public Transform useAnchor => _useAnchor;
        public Transform reportAnchor => _reportAnchor;
        public Transform joystickAnchor => _joystickAnchor;
        public Transform fartAnchor => _fartAnchor;
        public Transform minimapAnchor => _minimapAnchor;
        public Transform GameModeOverlayParent => _gameModeOverlayParent;

        /// <summary>
        /// HUD texts by name, kept apart from the buttons so the button lookups and
        /// DeleteAllButtons never touch them.
        /// </summary>
        private readonly Dictionary<string, TMP_Text> registeredHUDText = new Dictionary<string, TMP_Text>();

        /// <summary>
        /// Zeroed by ResetCounter whenever a counter stops.
        /// </summary>
        private int lastCounterValue = 0;

        /// <summary>
        /// Handles of the running counter and bounce coroutines, kept so each can be stopped before
        /// another starts; null when none runs.
        /// </summary>
        private Coroutine counterCoroutine;
        private Coroutine counterEffectCoroutine;

        /// <summary>
        /// Chooses the coroutine in LaunchCounter; RespawnCounter and any value outside these four
        /// both fall to the respawn counter.
        /// </summary>
        public enum CounterType
        {
            CrowHuntCounter,
            ZoneCounter,
            DownedCounter,
            RespawnCounter
        }

        /// <summary>
        /// Awake runs before Start registers the use button, so DisableAllButtons reaches only
        /// buttons already in the dictionary; later buttons take their usability from Register's
        /// interactable argument and DisableButtons.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            DisableAllButtons();
        }

        /// <summary>The scene's input manager, when the scene has one (the keybinds click the buttons through it).</summary>
        private InputManager input;

        /// <summary>
        /// The HUD's use button is registered at its anchor: it lights up while an interactable is in the local player's
        /// reach, and clicked (or its key pressed) it uses that interactable.
        /// </summary>
        private void Start()
        {
            // Without an input manager, Update skips its key polling, so keybinds never click;
            // pointer clicks on the buttons are unaffected.
            input = InputManager.HasInstance ? InputManager.I : null;
            // Registered unusable, because Update sets its usability every frame from what is in
            // reach. A false return means the name was already taken, and then no sprite or
            // listener is added to that button.
            if (RegisterButton(USE_BUTTON_NAME, InputManager.EInputAction_GameControls.Use, useAnchor, out UIButton useButton, false))
            {
                if (useSprite != null) useButton.Sprite = useSprite;
                useButton.onClick.AddListener(UseInteractableInReach);
            }
        }

        /// <summary>
        /// Makes a button from the button prefab at the anchor, clicked by the keybind, under the name. A name already
        /// registered gives false, with the button it names.
        /// </summary>
        public bool RegisterButton(string buttonName, InputManager.EInputAction_GameControls keybind, Transform anchor, out UIButton button, bool interactable = true)
        {
            // Example: registering the same name twice gives true, then false, and the second call
            // instantiates nothing.
            return Register(buttonName, buttonPrefab, keybind, anchor, interactable, out button);
        }

        /// <summary>A cooldown button (its cooldown maxCooldown); with interactableOverride, it is usable as interactable says whatever its cooldown.</summary>
        public bool RegisterCooldownButton(string buttonName, InputManager.EInputAction_GameControls keybind, Transform anchor, float maxCooldown, out UICooldownButton cooldownButton, bool interactableOverride = false, bool interactable = true)
        {
            // On a duplicate name, nothing below runs, so the existing button keeps its cooldown
            // and override; a name held by another button type hands back null.
            if (!Register(buttonName, cooldownButtonPrefab, keybind, anchor, interactable, out cooldownButton))
                return false;
            // Set after Register, so the button is already parented and its usability already
            // reflects DisableButtons.
            cooldownButton.DefaultCooldown = maxCooldown;
            // Without the override, only Register's interactable && !DisableButtons applies.
            if (interactableOverride)
                cooldownButton.ForceInteractable(interactable);
            return true;
        }

        public bool RegisterCounterCooldownButton(string buttonName, InputManager.EInputAction_GameControls keybind, Transform anchor, float maxCooldown, out UICounterCooldownButton cooldownButton, bool interactableOverride = false, bool interactable = true)
        {
            // Same steps as RegisterCooldownButton, on the counter-cooldown prefab.
            if (!Register(buttonName, cooldownCounterButtonPrefab, keybind, anchor, interactable, out cooldownButton))
                return false;
            cooldownButton.DefaultCooldown = maxCooldown;
            if (interactableOverride)
                cooldownButton.ForceInteractable(interactable);
            return true;
        }

        public bool RegisterGaugeButton(string buttonName, InputManager.EInputAction_GameControls keybind, Transform anchor, out UIGaugeButton gaugeButton, bool interactable = true)
        {
            // No setup beyond Register; a name held by a button of another kind gives false and a
            // null gaugeButton.
            return Register(buttonName, gaugeButtonPrefab, keybind, anchor, interactable, out gaugeButton);
        }

        /// <summary>A counter button starting at startingCount.</summary>
        public bool RegisterCounterButton(string buttonName, InputManager.EInputAction_GameControls keybind, Transform anchor, int startingCount, out UICounterButton counterButton, bool interactableOverride = false, bool interactable = true)
        {
            if (!Register(buttonName, counterButtonPrefab, keybind, anchor, interactable, out counterButton))
                return false;
            // The override flag goes in before SetCount sets the starting value; interactable
            // itself was already applied in Register.
            counterButton.SetInteractableOverride(interactableOverride);
            counterButton.SetCount(startingCount);
            return true;
        }

        /// <summary>A charge button starting at startingCount, with its charge's limits and rates.</summary>
        public bool RegisterChargeButton(string buttonName, InputManager.EInputAction_GameControls keybind, Transform anchor, int startingCount, int maxCharge, int minCharge, int minInteractableCharge, float increaseChargeRate, float decreaseChargeRate, out UIChargeButton chargeButton, bool interactableOverride = false, bool interactable = true)
        {
            // The limits and rates are set before SetCount, so the starting count is applied with
            // this call's values in place rather than the prefab's.
            if (!Register(buttonName, chargeButtonPrefab, keybind, anchor, interactable, out chargeButton))
                return false;
            chargeButton.SetMaxCharge(maxCharge);
            chargeButton.SetMinCharge(minCharge);
            chargeButton.SetMinInteractableCharge(minInteractableCharge);
            chargeButton.SetIncreaseChargeRate(increaseChargeRate);
            chargeButton.SetDecreaseChargeRate(decreaseChargeRate);
            chargeButton.SetInteractableOverride(interactableOverride);
            chargeButton.SetCount(startingCount);
            return true;
        }

        private bool Register<T>(string buttonName, GameObject prefab, InputManager.EInputAction_GameControls keybind, Transform anchor, bool interactable, out T button) where T : UIButton
        {
            // A taken name returns false with the registered button cast to T; the cast gives null
            // when that button is another kind, so callers must check it.
            if (RegisteredButtons.TryGetValue(buttonName, out UIButton registered))
            {
                button = registered as T;
                return false;
            }
            // Instantiated without a parent and then reparented; the object takes the registration
            // key as its name.
            GameObject buttonObject = Instantiate(prefab);
            buttonObject.name = buttonName;
            MoveButtonToAnchor(anchor, buttonObject);
            // Activated only after parenting, so a prefab saved inactive appears already at its
            // anchor.
            buttonObject.SetActive(true);
            button = buttonObject.GetComponent<T>();
            // GetComponent searches only the prefab's root object; without a T there, button is
            // null and this line throws.
            button.keybind = keybind;
            // Example: interactable true while DisableButtons is true gives a button that starts
            // unusable.
            button.Interactable = interactable && !disableButtons;
            // Added last, so if any step above throws, the name stays free for another attempt.
            RegisteredButtons.Add(buttonName, button);
            return true;
        }

        private static void MoveButtonToAnchor(Transform anchor, GameObject buttonObject)
        {
            // With worldPositionStays false, the object keeps its prefab-local rotation and scale
            // under the anchor; zeroing the position then sets it on the anchor's origin.
            buttonObject.transform.SetParent(anchor, false);
            buttonObject.transform.localPosition = Vector3.zero;
        }

        public void DeleteButton(string buttonName)
        {
            if (RegisteredButtons.TryGetValue(buttonName, out UIButton button))
                DeleteButton(button);
        }

        private void DeleteButton(UIButton button)
        {
            // Walks a copy, because removing from the dictionary while enumerating it throws;
            // every key naming this button is removed.
            foreach (KeyValuePair<string, UIButton> registered in new List<KeyValuePair<string, UIButton>>(RegisteredButtons))
                if (registered.Value == button)
                    RegisteredButtons.Remove(registered.Key);
            // Unity's null check also treats an already destroyed object as null, so then only the
            // entry goes.
            if (button != null)
                Destroy(button.gameObject);
        }

        public bool HasButton(string buttonName)
        {
            return RegisteredButtons.ContainsKey(buttonName);
        }

        /// <summary>The use button lights up while something is in reach; a button's key pressed clicks it.</summary>
        private void Update()
        {
            // Recomputed every frame, so any Interactable set on the use button elsewhere, by
            // EnableAllButtons or DisableAllButtons included, is overwritten on the next frame.
            if (RegisteredButtons.TryGetValue(USE_BUTTON_NAME, out UIButton useButton))
                useButton.Interactable = !disableButtons && InteractableInReach(out _) != null;
            if (input == null)
                return;
            // A copy, since a click's listeners may register or delete buttons while this loop
            // runs. Buttons bound to None are skipped, and ClickButton still checks DisableButtons
            // and usability.
            foreach (UIButton button in new List<UIButton>(RegisteredButtons.Values))
                if (button != null && button.keybind != InputManager.EInputAction_GameControls.None && input.IsKeyDown(button.keybind))
                    ClickButton(button);
        }

        public void SetObjectActive(bool active)
        {
            gameObject.SetActive(active);
        }

        /// <summary>
        /// Makes every button usable regardless of DisableButtons; with changeVisibility it also
        /// shows them, but it never hides any.
        /// </summary>
        public void EnableAllButtons(bool changeVisibility = false)
        {
            foreach (UIButton button in RegisteredButtons.Values)
            {
                button.Interactable = true;
                if (changeVisibility)
                    button.Visible = true;
            }
        }

        public void DisableAllButtons()
        {
            // An empty ignore list, so every registered button becomes unusable.
            DisableAllButtons(new string[0]);
        }
        /// <summary>
        /// Buttons named in ignoreButtons keep their current state rather than being enabled, since
        /// IndexOf gives -1 only for unlisted names; visibility is untouched. Example: passing just
        /// the use name turns off the rest and leaves the use button as it is.
        /// </summary>
        public void DisableAllButtons(string[] ignoreButtons)
        {
            foreach (KeyValuePair<string, UIButton> button in RegisteredButtons)
                if (System.Array.IndexOf(ignoreButtons, button.Key) < 0)
                    button.Value.Interactable = false;
        }

        public void DeleteAllButtons()
        {
            // Copied because each DeleteButton removes its entry from the dictionary.
            foreach (UIButton button in new List<UIButton>(RegisteredButtons.Values))
                DeleteButton(button);
        }

        public void JoystickPreferred(bool joystickPreffered)
        {
            // Only the joystick's object is shown or hidden; with no joystick assigned, this does
            // nothing.
            if (joystick != null)
                joystick.gameObject.SetActive(joystickPreffered);
        }

        /// <summary>A HUD text from its prefab at the anchor, under the name (the one registered, if the name is).</summary>
        public TMP_Text RegisterHUDText(string HUDTextName, Transform anchor)
        {
            // An existing name returns its text unchanged, and the anchor passed now is ignored.
            if (registeredHUDText.TryGetValue(HUDTextName, out TMP_Text registered))
                return registered;
            GameObject textObject = Instantiate(HUDTextPrefab);
            textObject.name = HUDTextName;
            MoveButtonToAnchor(anchor, textObject);
            textObject.SetActive(true);
            // Inactive children are searched too, so the text may sit anywhere under the prefab;
            // that component is what gets stored, and DeleteHUDText destroys the object it sits
            // on.
            TMP_Text text = textObject.GetComponentInChildren<TMP_Text>(true);
            registeredHUDText.Add(HUDTextName, text);
            return text;
        }

        public void DeleteHUDText(string HUDTextName)
        {
            if (!registeredHUDText.TryGetValue(HUDTextName, out TMP_Text text))
                return;
            // The entry goes even when its text was already destroyed elsewhere.
            registeredHUDText.Remove(HUDTextName);
            if (text != null)
                Destroy(text.gameObject);
        }

        /// <summary>Shows the counter of the kind, counting (the one running before stops).</summary>
        public void LaunchCounter(CounterType type)
        {
            // StopCounter hides the canvas and clears the text, so it must run before the canvas
            // is shown again; it also leaves only one counter coroutine running.
            StopCounter();
            EnableCounterText(true);
            counterCoroutine = StartCoroutine(type switch
            {
                CounterType.CrowHuntCounter => C_CounterCrowHunt(),
                CounterType.ZoneCounter => C_CounterZoneTimer(),
                CounterType.DownedCounter => C_CounterDownedTimer(),
                _ => C_CounterRespawn()
            });
        }

        /// <summary>
        /// Works with nothing running, since each step first checks its handle or reference.
        /// </summary>
        public void StopCounter()
        {
            if (counterCoroutine != null)
                StopCoroutine(counterCoroutine);
            counterCoroutine = null;
            StopCounterTextEffect();
            ResetCounter();
            EnableCounterText(false);
        }

        private void ResetCounter()
        {
            lastCounterValue = 0;
            if (counterText != null)
                counterText.text = string.Empty;
        }

        private void EnableCounterText(bool show)
        {
            // Only alpha changes; the canvas group's other settings are left as they are.
            if (counterCanvas != null)
                counterCanvas.alpha = show ? 1f : 0f;
        }

        /// <summary>The counter's text bounces once (a new value).</summary>
        private void PlayCountEffect()
        {
            // Stopping first resets the scale to one, so a bounce restarted mid-way begins from
            // the rest scale.
            StopCounterTextEffect();
            counterEffectCoroutine = StartCoroutine(C_CounterTextEffect_Bounce());
        }

        private void StopCounterTextEffect()
        {
            if (counterEffectCoroutine != null)
                StopCoroutine(counterEffectCoroutine);
            counterEffectCoroutine = null;
            if (counterText != null)
                counterText.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// The counters of a crow hunt, a zone, a respawn and a downed player: the game modes that have them hand the
        /// values in; none runs in this class's matches.
        /// </summary>
        private IEnumerator C_CounterCrowHunt()
        {
            yield break;
        }

        private IEnumerator C_CounterZoneTimer()
        {
            yield break;
        }

        private IEnumerator C_CounterRespawn()
        {
            yield break;
        }

        private IEnumerator C_CounterDownedTimer()
        {
            yield break;
        }

        /// <summary>The counter's text grows from its start value by the bounce scale and back, over the bounce's duration, along its curve.</summary>
        private IEnumerator C_CounterTextEffect_Bounce()
        {
            // Scaled deltaTime drives the time. A duration of zero or less skips the loop, so the
            // scale goes straight to one and the division never happens.
            for (float time = 0f; time < counterEffect_bounceDuration; time += Time.deltaTime)
            {
                // The curve's input runs from 0 toward 1; with no curve the value is 0 and the
                // scale holds at bounceValueStart.
                float curve = counterEffect_bounceCurve != null ? counterEffect_bounceCurve.Evaluate(time / counterEffect_bounceDuration) : 0f;
                // Example: a start of 1, a bounceScale of 0.5 and a curve peaking at 1 give a
                // scale of 1.5 at the peak.
                counterText.transform.localScale = Vector3.one * (counterEffect_bounceValueStart + curve * counterEffect_bounceScale);
                yield return null;
            }
            // Restores the rest scale, since the last sample falls short of the curve's end, and
            // clears the handle so StopCounterTextEffect has nothing to stop.
            counterText.transform.localScale = Vector3.one;
            counterEffectCoroutine = null;
        }

        /// <summary>The registered button on the role button's object; null when none is.</summary>
        public UIButton GetButtonFromRoleButton(RoleButton roleButton)
        {
            // Matches by game object, so it finds the registered button living on the same object
            // as the role button.
            foreach (UIButton button in RegisteredButtons.Values)
                if (roleButton != null && button.gameObject == roleButton.gameObject)
                    return button;
            return null;
        }

        /// <summary>Clicks the button as the player would: only while buttons are on and it is usable.</summary>
        public void ClickButton(UIButton button)
        {
            // Invoking onClick runs its listeners directly, so this check is what keeps keybinds
            // and callers from firing a button while it is off.
            if (button != null && !disableButtons && button.Interactable)
                button.GetButton().onClick.Invoke();
        }

        public UIButton GetButtonFromKey(string key)
        {
            return RegisteredButtons.TryGetValue(key, out UIButton button) ? button : null;
        }

        public UIButton GetButtonFromAnchor(Transform anchor)
        {
            // First match in dictionary order, which .NET does not promise; with several buttons
            // on one anchor, which one returns is not fixed.
            foreach (UIButton button in RegisteredButtons.Values)
                if (button.transform.parent == anchor)
                    return button;
            return null;
        }

        public UIButton GetButtonFromKeybind(InputManager.EInputAction_GameControls keybind)
        {
            // Same first-match rule; asking for None returns some button that has no keybind.
            foreach (UIButton button in RegisteredButtons.Values)
                if (button.keybind == keybind)
                    return button;
            return null;
        }

        /// <summary>The usable interactable whose proximity holds the local player (the zone it is in), if any.</summary>
        private APIs.DragAndDrop.Interactable InteractableInReach(out ProximityHandlers.Proximity proximity)
        {
            // Cleared first, so callers get null when interactables are switched off.
            proximity = null;
            if (InteractablesDisabled || APIs.DragAndDrop.Interactable.disableAllInteractables)
                return null;
            // Searches the scene's active interactables on every call, and Update calls this each
            // frame; the first usable one whose TryGetCurrentProximity succeeds wins.
            foreach (APIs.DragAndDrop.Interactable interactable in FindObjectsOfType<APIs.DragAndDrop.Interactable>())
                if (interactable.interactable && interactable.TryGetCurrentProximity(out proximity))
                    return interactable;
            return null;
        }

        /// <summary>The use button's click: the interactable in reach is used (its proximity's action).</summary>
        private void UseInteractableInReach()
        {
            // Looked up again at click time rather than reusing Update's result, so the target is
            // whatever is in reach now; with none in reach, the click does nothing.
            if (InteractableInReach(out ProximityHandlers.Proximity proximity) is APIs.DragAndDrop.Interactable interactable)
                proximity.Action(interactable, proximity);
        }

    }
}
