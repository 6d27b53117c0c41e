/*
 * Runs the emergency-meeting switch panel. A press from the switch's button sets a flag that the
 * next physics step consumes: that step either pulls the lever and authorizes the meeting through
 * PhotonRoomController, or redraws the background, status and countdown. The shared
 * PhotonRoomController.EmergencyMeetingUsed flag picks the mode on each step: while it is true the
 * switch can fire and the remaining timer is shown, and once it is false the panel shows its used
 * look. OnEnable resets the lever and the texts on each opening, and OnDestruction raises a pulled
 * lever and plays the clip.
 */
using UnityEngine;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Common;
using Handlers.GameHandlers.PlayerHandlers;
using Objects;

namespace Prefabs.UI.Task_Panels
{
    public class EmergencySwitch : EmergencyButtonIO, IDestructableTask
    {
        [Header("Backgrounds")]
        [SerializeField] private Image background;
        /// <summary>
        /// Read at indices 0, 1 and 2: the idle colour, the colour held for ButtonCooldown seconds
        /// after a press, and the colour once the meeting is used, so it needs at least three
        /// entries.
        /// </summary>
        [SerializeField] private Color[] bgColors;
        
        [Header("Lever Positions")]
        [SerializeField] private RectTransform levelRect;
        [SerializeField] private Vector2 upPosition;
        [SerializeField] private Vector2 downPosition;
        /// <summary>
        /// SetLever applies these together with the matching position; both start at one and, being
        /// private and not serialized, cannot be set from the Inspector.
        /// </summary>
        private Vector3 upScale = Vector3.one;
        private Vector3 downScale = Vector3.one;

        [Header("Audio")]
        [SerializeField] private AudioSource source;
        [SerializeField] private AudioClip clip;

        [Header("Text")]
        [SerializeField] private TMPro.TextMeshProUGUI statusText;
        [SerializeField] private TMPro.TextMeshProUGUI remainingText;
        /// <summary>
        /// Only its Length is read: Awake uses it as the number of localized strings to fetch.
        /// </summary>
        [SerializeField] private string meetingText;
        /// <summary>
        /// Prefix of the localization keys; Awake appends the index to it.
        /// </summary>
        [SerializeField] private string meetingTextKey;

        /// <summary>Called on a click of the switch; listeners can be swapped (see OnDestruction).</summary>
        public System.Action PanelClick;

        /// <summary>Raised once the switch has called the meeting.</summary>
        public UnityEngine.Events.UnityEvent PanelComplete = new UnityEngine.Events.UnityEvent();

        /// <summary>Set by a press of the switch; cleared every physics step.</summary>
        private bool holdingInput;

        /// <summary>A press of the switch (from its button).</summary>
        public void PressSwitch() => holdingInput = true;

        /// <summary>Closes the panel after the usual short delay.</summary>
        private void CompleteAndClose() => Invoke(nameof(ClosePanel), TaskPanel.DEFAULT_CLOSE_DELAY);

        private void ClosePanel() => gameObject.SetActive(false);

        /// <summary>
        /// True while the lever is drawn down; only LeverClicked sets it, and while it is true the
        /// trigger in FixedUpdate cannot fire.
        /// </summary>
        private bool holdingLever;
        /// <summary>
        /// Cleared once the meeting is called here and set again only by OnEnable, so one opening
        /// of the panel fires the meeting branch at most once.
        /// </summary>
        private bool switchUsable;
        /// <summary>
        /// Seconds left before the background goes back to its idle colour; each press refills it
        /// with ButtonCooldown.
        /// </summary>
        private float switchDisableDelay;

        /// <summary>
        /// Set when this panel called the meeting; after that the countdown is neither redrawn nor
        /// blanked, and OnEnable does not reset it.
        /// </summary>
        private bool usedDuringPanel;

        /// <summary>
        /// Index 0 is the status line, index 1 prefixes the cooldown and countdown text, and index
        /// 2 replaces the status once the meeting is used.
        /// </summary>
        private string[] statusTexts;

        private void Awake()
        {
            // Grab all localized strings
            statusTexts = new string[meetingText.Length];
            
            for (int i = 0; i < statusTexts.Length; i++)
            {
                // With i = 2 the key is meetingTextKey followed by "2"; OnEnable and FixedUpdate
                // read up to index 2, so meetingText must be at least three characters long.
                statusTexts[i] = Loc.GetText(meetingTextKey + i);
            }
        }

        private void OnEnable()
        {
            // Each opening restores a usable switch, an idle background and the raised lever;
            // SetLever only redraws, so holdingLever keeps its value.
            switchUsable = true;
            SetLever(false);
            
            statusText.color = Color.red;
            remainingText.color = Color.cyan;
            statusText.fontSize = 100;
            remainingText.fontSize = 50;
            
            background.color = bgColors[0];
            switchDisableDelay = 0f;
            
            statusText.text = statusTexts[0];
            // The cooldown is shown divided by 60: a ButtonCooldown of 120 shows "2s" under the
            // prefix at index 1.
            remainingText.text = statusTexts[1] + "\n" + GameSettings.ButtonCooldown/60f + "s";
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // A press refills the delay and shows the pressed colour; without one the delay runs
            // down by the fixed step, so a 2 s cooldown at a 0.02 s step returns to idle after 100
            // steps with no press.
            if (holdingInput)
            {
                switchDisableDelay = GameSettings.ButtonCooldown;
                background.color = bgColors[1];
            }
            else
            {
                switchDisableDelay -= Time.fixedDeltaTime;

                if (switchDisableDelay <= 0)
                {
                    // Avoid negative numbers
                    switchDisableDelay = 0f;
                    background.color = bgColors[0];
                }
            }
            
            // If the emergency meeting has been used and someone has pressed the switch this frame
            if (PhotonRoomController.Instance.EmergencyMeetingUsed &&
                holdingInput && !holdingLever &&
                switchUsable)
            {
                // With the conditions just checked, LeverClicked keeps the press, draws the lever
                // down, sets holdingLever and clears holdingInput.
                LeverClicked();

                if (PanelClick != null)
                {
                    // These listeners run before holdingLever is read below.
                    PanelClick.Invoke();
                }
                
                // Make sure the panel gets removed from everyone's client and disable the ability
                if (holdingLever)
                {
                    // Clearing the shared flag sends later steps into the !EmergencyMeetingUsed
                    // branch while it stays false, and switchUsable keeps this panel from firing
                    // again until OnEnable.
                    PhotonRoomController.Instance.EmergencyMeetingUsed = false;
                    switchUsable = false;
                    statusText.font = PlayerUI.Instance.zeroHero;
                    statusText.text = statusTexts[2];
                    statusText.color = Color.white;
                    remainingText.font = PlayerUI.Instance.zeroHero;
                    remainingText.color = Color.white;
                    statusText.fontSize = 50;
                    remainingText.fontSize = 25;
                    background.color = bgColors[2];
                    
                    PhotonRoomController.Instance.AuthorizeEmergencyMeeting();
                    
                    PanelComplete.Invoke();
                    
                    // Set before the close starts, so neither the blanking nor the countdown
                    // branch touches remainingText again.
                    usedDuringPanel = true;
                    
                    CompleteAndClose();
                }
                // Alert other players emergency meeting has been called
                else
                {
                    // Taken when holdingLever is false after LeverClicked and the PanelClick
                    // listeners have run.
                    PhotonRoomController.Instance.EmergencyMeeting();
                }
            }
            else if (!PhotonRoomController.Instance.EmergencyMeetingUsed)
            {
                // The meeting is used, by this panel or otherwise: the used look is reapplied on
                // every step, and remainingText is blanked only when this panel did not call it.
                statusText.font = PlayerUI.Instance.zeroHero;
                statusText.text = statusTexts[2];
                statusText.color = Color.white;
                remainingText.font = PlayerUI.Instance.zeroHero;
                remainingText.color = Color.white;
                statusText.fontSize = 50;
                remainingText.fontSize = 25;
                background.color = bgColors[2];

                if (!usedDuringPanel)
                {
                    remainingText.text = "";
                }
            }
            else if (!usedDuringPanel)
            {
                // Minutes are remainingTimer / 60 and seconds remainingTimer % 60, both truncated:
                // 65.4 shows "1:05", 75 shows "1:15", and 42.7 shows only "42".
                if ((int) (PhotonRoomController.Instance.remainingTimer / 60f) > 0 &&
                    (int) (PhotonRoomController.Instance.remainingTimer % 60f) < 10)
                {
                    remainingText.text = statusTexts[1] + "\n" + (int) (PhotonRoomController.Instance.remainingTimer / 60f) + ":0" +
                                         (int) (PhotonRoomController.Instance.remainingTimer % 60f);
                }
                else if ((int) (PhotonRoomController.Instance.remainingTimer / 60f) > 0)
                {
                    remainingText.text = statusTexts[1] + "\n" +
                                         (int) (PhotonRoomController.Instance.remainingTimer / 60f) + ":" +
                                         (int) (PhotonRoomController.Instance.remainingTimer % 60f);
                }
                else
                {
                    remainingText.text = statusTexts[1] + "\n" + (int) (PhotonRoomController.Instance.remainingTimer % 60f);
                }
            }
            
            // A press counts for one physics step; a press that arrives between steps is read by
            // the next one.
            holdingInput = false;
        }

        /// <summary>
        /// Applies a pending press to the lever: the lever stays down only for a press made while
        /// it is up and the meeting is available, and otherwise it is raised and holdingLever
        /// cleared. Called with no press pending, it raises the lever.
        /// </summary>
        public void LeverClicked()
        {
            // In the task's completion, where CheckCompletion is not called in OnEnable & the lever position is not updated
            if (!holdingInput || holdingLever || !PhotonRoomController.Instance.EmergencyMeetingUsed)
            {
                holdingInput = false;
            }
            
            SetLever(holdingInput);
            holdingLever = holdingInput;

            holdingInput = false;
        }

        private void SetLever(bool state)
        {
            levelRect.anchoredPosition = state ? downPosition : upPosition;
            levelRect.sizeDelta = state ? new Vector2(96, 80) : new Vector2(80, 96);
            levelRect.localScale = state ? downScale : upScale;
        }

        /// <summary>
        /// Drops every PanelClick listener and raises a lowered lever; because holdingLever is true
        /// inside the block, LeverClicked always raises it there. The clip plays on source in
        /// either case.
        /// </summary>
        public void OnDestruction(bool _isDark)
        {
            PanelClick = null;
            
            if (holdingLever)
            {
                // The sound action is attached only while LeverClicked runs and is removed right
                // after, which leaves PanelClick empty.
                PanelClick += PlayerController.Sounds.ClickSwitchUpAction;
                
                LeverClicked();
                
                PanelClick -= PlayerController.Sounds.ClickSwitchUpAction;
                
                PlayerController.Sounds.ClickSwitchDown(source);

                // While that broadcast is in progress the shared flag is cleared, so the next
                // FixedUpdate takes the used branch.
                if (PlayerController.Forced.RoomBroadcastEmergencyInProgress)
                {
                    PhotonRoomController.Instance.EmergencyMeetingUsed = false;
                }
            }
            
            source.clip = clip;
            source.Play();
        }
    }
}
