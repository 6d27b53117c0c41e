/*
 * Drives the emergency horn panel. Each Update walks a priority chain of GameManager and
 * DataManager flags (alert cooldown, report cooldown, clog, time skip, skip vote, emergency) to
 * fill the two texts and decide hornUsable. FixedUpdate reads that flag to flash the button
 * between two sprites and to colour the texts green or red. RingBell works only while the horn is
 * usable: it hides the remote panel picked by panelType and starts voting, and the next Update
 * then publishes network variables once. OnEnable resets the per-opening state, so each opening
 * can publish again.
 */
using Data;
using Managers.GameManagers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>
    /// Uses the button and buttonImages members it inherits; buttonImages needs at least two
    /// sprites for the flashing frames.
    /// </summary>
    public class EmergencyHorn : EmergencyButtonIO
    {
        [SerializeField] private Image hornImage;
        [SerializeField] private TextMeshProUGUI statusText;
        [SerializeField] private TextMeshProUGUI remainingText;

        /// <summary>
        /// Shown as the status text while DataManager reports an emergency.
        /// </summary>
        [SerializeField] private string meetingText;
        [SerializeField] private string meetingTextKey;

        /// <summary>The room the horn panel stands in; using the horn closes that room's remote panel.</summary>
        public enum PanelType
        {
            COMMAND,
            GARDEN,
            TRAINING,
            MEDBAY,
            SECURITY
        }

        [SerializeField] private PanelType panelType;
        [SerializeField] private GameObject commRemotePanel;
        [SerializeField] private GameObject gardenRemotePanel;
        [SerializeField] private GameObject trainingRemotePanel;
        [SerializeField] private GameObject medRemotePanel;
        [SerializeField] private GameObject secRemotePanel;

        /// <summary>Set once the horn's use has been sent over the network for this panel.</summary>
        private bool remoteClosed;

        /// <summary>After an alert the horn waits until AlertCooldown.</summary>
        public bool AlertOnCooldown;
        public System.DateTime AlertCooldown;

        /// <summary>The frame of the button animation, and when it last changed.</summary>
        private int buttonFrame;
        private System.DateTime imgTimeStamp;

        /// <summary>
        /// Written only by Update and read by FixedUpdate and RingBell, so a press before the first
        /// Update of an opening does nothing.
        /// </summary>
        private bool hornUsable;
        /// <summary>
        /// Set by RingBell; Update turns it into a single network publish, latched by remoteClosed.
        /// </summary>
        private bool usedDuringPanel;
        private string[] statusTexts;

        /// <summary>Starts an alert cooldown of the seconds given.</summary>
        public void StartAlertCooldown(float seconds)
        {
            // Uses the local clock; Update and UpdateButtonStatus compare DateTime.Now against
            // this value to end the cooldown.
            AlertCooldown = System.DateTime.Now.AddSeconds(seconds);
            AlertOnCooldown = true;
        }

        /// <summary>
        /// Brings the horn to the state of the moment on opening: a finished alert cooldown ends, the
        /// remote may be closed again, and the button shows its first frame.
        /// </summary>
        private void UpdateButtonStatus()
        {
            // A cooldown that ran out while the panel was closed ends here, so the first frame
            // does not show it.
            if (AlertOnCooldown && System.DateTime.Now >= AlertCooldown)
                AlertOnCooldown = false;
            remoteClosed = false;
            usedDuringPanel = false;
            buttonFrame = 0;
            imgTimeStamp = System.DateTime.Now;
            // Skips the sprite reset when the inherited button or its sprite list is absent or
            // empty.
            if (button != null && buttonImages != null && buttonImages.Length > 0)
                button.GetComponent<Image>().sprite = buttonImages[0];
        }

        private void Awake()
        {
            usedDuringPanel = false;
        }

        private void OnEnable()
        {
            UpdateButtonStatus();
        }

        private void Update()
        {
            // remoteClosed is set before publishing, so the publish happens once per opening even
            // though usedDuringPanel stays true.
            if (!remoteClosed && usedDuringPanel)
            {
                remoteClosed = true;
                GameManager.Instance.PublishNetworkVariables();
            }

            statusTexts = new[] { TextTranslator.Translate("emergency_01"), meetingText };

            // meetingFlag is raised before VoteForSkip, so later frames skip the call while the
            // flag stays set.
            if (!GameManager.Instance.meetingFlag && DataManager.Instance.isEmergency)
            {
                GameManager.Instance.meetingFlag = true;
                GameManager.Instance.VoteForSkip();
            }

            // Ends the cooldown as soon as the current time reaches AlertCooldown, the same test
            // UpdateButtonStatus uses.
            if (AlertOnCooldown)
            {
                var dif = System.DateTime.Now.Subtract(AlertCooldown);
                if (dif.TotalSeconds >= 0) AlertOnCooldown = false;
            }

            // The branches below run in priority order; only the last one, reached when no flag
            // blocks the horn, sets hornUsable to true.
            if (AlertOnCooldown)
            {
                // During the alert cooldown the text names the reason, but the number is 10 minus
                // (now minus AlertCooldown). Because now is still before AlertCooldown that
                // difference is negative, so with 3 s left it shows "13.0s.".
                if (GameManager.Instance.reportOnCooldown)
                {
                    var dif = 10f - System.DateTime.Now.Subtract(AlertCooldown).TotalSeconds;
                    statusText.text = TextTranslator.Translate("emergency_04");
                    remainingText.text = $"{dif:0.0}s.";
                    hornUsable = false;
                }
                else if (GameManager.Instance.isNotVent)
                {
                    var dif = 10f - System.DateTime.Now.Subtract(AlertCooldown).TotalSeconds;
                    statusText.text = TextTranslator.Translate("use_vent_02");
                    remainingText.text = $"{dif:0.0}s.";
                    hornUsable = false;
                }
                else
                {
                    var dif = 10f - System.DateTime.Now.Subtract(AlertCooldown).TotalSeconds;
                    statusText.text = TextTranslator.Translate("emergency_02");
                    remainingText.text = $"{dif:0.0}s.";
                    hornUsable = false;
                }
            }
            else if (GameManager.Instance.reportOnCooldown)
            {
                // Counts down from reportTimer: a timer of 4 gives "6.0s.".
                var dif = 10f - GameManager.Instance.reportTimer;
                statusText.text = TextTranslator.Translate("cooldown_report");
                remainingText.text = $"{dif:0.0}s.";
                hornUsable = false;
            }
            else if (GameManager.Instance.isClogged)
            {
                // Counts to ten seconds after unclogTimestamp: with the vent cleared 2.5 s ago
                // this shows "7.5s.".
                var dif = GameManager.Instance.unclogTimestamp.AddSeconds(10) - System.DateTime.Now;
                statusText.text = TextTranslator.Translate("unclog_vent_02");
                remainingText.text = $"{dif.TotalSeconds:0.0}s.";
                hornUsable = false;
            }
            else if (GameManager.Instance.isTimeSkipRunning)
            {
                var dif = GameManager.Instance.skipTime.AddSeconds(10) - System.DateTime.Now;
                statusText.text = TextTranslator.Translate("timeskip");
                remainingText.text = $"{dif.TotalSeconds:0.0}s.";
                hornUsable = false;
            }
            else if (GameManager.Instance.isSkip)
            {
                statusText.text = TextTranslator.Translate("emergency_03");
                remainingText.text = GameManager.Instance.voteCount.ToString();
                hornUsable = false;
            }
            else if (DataManager.Instance.isEmergency)
            {
                statusText.text = meetingText;
                remainingText.text = GameManager.Instance.voteCount.ToString();
                hornUsable = false;
            }
            else
            {
                // In the ready state the translated ready text goes into remainingText and
                // statusText is cleared.
                remainingText.text = TextTranslator.Translate("emergency_01"); //Ready to Use
                statusText.text = "";
                hornUsable = true;
            }
        }

        /// <summary>
        /// Frames alternate 0, 1, 0, ... every 0.15 s, and the button and hornImage always show the
        /// same frame; the text colours follow hornUsable on each physics step.
        /// </summary>
        public override void FixedUpdate()
        {
            //Style & Animation
            if (hornUsable)
            {
                Image img = button.GetComponent<Image>();
                if (imgTimeStamp.AddSeconds(0.15f) <= System.DateTime.Now)
                {
                    imgTimeStamp = System.DateTime.Now;
                    buttonFrame = (buttonFrame + 1) % 2;
                    img.sprite = buttonImages[buttonFrame];
                    hornImage.sprite = buttonImages[buttonFrame];
                }

                statusText.color = Color.green;
                remainingText.color = Color.green;
            }
            else
            {
                statusText.color = Color.red;
                remainingText.color = Color.red;
            }
        }


        /// <summary>
        /// Does nothing unless the last Update found the horn usable; only the remote panel
        /// matching panelType is deactivated before voting starts.
        /// </summary>
        public void RingBell()
        {
            if (hornUsable)
            {
                if (panelType == PanelType.COMMAND) commRemotePanel.SetActive(false);
                if (panelType == PanelType.GARDEN) gardenRemotePanel.SetActive(false);
                if (panelType == PanelType.TRAINING) trainingRemotePanel.SetActive(false);
                if (panelType == PanelType.MEDBAY) medRemotePanel.SetActive(false);
                if (panelType == PanelType.SECURITY) secRemotePanel.SetActive(false);
                usedDuringPanel = true;
                GameManager.Instance.StartVoting();
            }
        }
    }
}
