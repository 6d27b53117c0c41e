using Managers.GameManagers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>
    /// Horn panel: shows why a meeting cannot be called yet, or shows that it is ready.
    /// </summary>
    public class EmergencyHorn : EmergencyButtonIO
    {
        [SerializeField] private Image hornImage;
        [SerializeField] private TextMeshProUGUI statusText;
        [SerializeField] private TextMeshProUGUI remainingText;

        [SerializeField] private string meetingText;
        [SerializeField] private string meetingTextKey;

        private bool hornUsable;
        private bool usedDuringPanel;
        private string[] statusTexts;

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
            // Using the horn is sent over the network once per panel, by setting remoteClosed and
            // publishing.
            if (!remoteClosed && usedDuringPanel)
            {
                remoteClosed = true;
                GameManager.Instance.PublishNetworkVariables();
            }

            // Rebuilt every frame so a language change applies at once.
            statusTexts = new[] { StringManager.GetString("emergency_01"), meetingText };

            // When an emergency is active and no meeting flag is set, the flag is set first so
            // VoteForSkip runs only once.
            if (!GameManager.Instance.meetingFlag && DataManager.Instance.isEmergency)
            {
                GameManager.Instance.meetingFlag = true;
                GameManager.Instance.VoteForSkip();
            }

            if (AlertOnCooldown)
            {
                var dif = System.DateTime.Now.Subtract(AlertCooldown);
                // The cooldown ends when the current time reaches AlertCooldown.
                if (dif.TotalSeconds >= 0) AlertOnCooldown = false;
            }

            // Order of checks sets priority: alert cooldown, report cooldown, clog, time skip,
            // skip vote, emergency, then ready. Only the last makes the horn usable.
            if (AlertOnCooldown)
            {
                if (GameManager.Instance.reportOnCooldown)
                {
                    // Shows 10 minus the seconds since AlertCooldown. While the cooldown runs that
                    // value is negative, so e.g. 4 s before the end the text reads 14.0s.
                    var dif = 10f - System.DateTime.Now.Subtract(AlertCooldown).TotalSeconds;
                    statusText.text = StringManager.GetString("emergency_04");
                    remainingText.text = $"{dif:0.0}s.";
                    hornUsable = false;
                }
                else if (GameManager.Instance.isNotVent)
                {
                    var dif = 10f - System.DateTime.Now.Subtract(AlertCooldown).TotalSeconds;
                    statusText.text = StringManager.GetString("use_vent_02");
                    remainingText.text = $"{dif:0.0}s.";
                    hornUsable = false;
                }
                else
                {
                    var dif = 10f - System.DateTime.Now.Subtract(AlertCooldown).TotalSeconds;
                    statusText.text = StringManager.GetString("emergency_02");
                    remainingText.text = $"{dif:0.0}s.";
                    hornUsable = false;
                }
            }
            else if (GameManager.Instance.reportOnCooldown)
            {
                var dif = 10f - GameManager.Instance.reportTimer;
                statusText.text = StringManager.GetString("cooldown_report");
                remainingText.text = $"{dif:0.0}s.";
                hornUsable = false;
            }
            else if (GameManager.Instance.isClogged)
            {
                // Time left until 10 seconds after the unclog time, e.g. unclogged 3 s ago gives
                // 7.0s.
                var dif = GameManager.Instance.unclogTimestamp.AddSeconds(10) - System.DateTime.Now;
                statusText.text = StringManager.GetString("unclog_vent_02");
                remainingText.text = $"{dif.TotalSeconds:0.0}s.";
                hornUsable = false;
            }
            else if (GameManager.Instance.isTimeSkipRunning)
            {
                var dif = GameManager.Instance.skipTime.AddSeconds(10) - System.DateTime.Now;
                statusText.text = StringManager.GetString("timeskip");
                remainingText.text = $"{dif.TotalSeconds:0.0}s.";
                hornUsable = false;
            }
            else if (GameManager.Instance.isSkip)
            {
                statusText.text = StringManager.GetString("emergency_03");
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
                remainingText.text = StringManager.GetString("emergency_01"); //Ready to Use
                statusText.text = "";
                hornUsable = true;
            }
        }

        /// <summary>
        /// Swaps between two frames every 0.15 s while the horn is usable, so buttonSprites needs
        /// at least two sprites.
        /// </summary>
        public override void FixedUpdate()
        {
            //Style & Animation
            if (hornUsable)
            {
                Image img = buttonImage.GetComponent<Image>();
                if (imgTimeStamp.AddSeconds(0.15f) <= System.DateTime.Now)
                {
                    imgTimeStamp = System.DateTime.Now;
                    buttonFrame = (buttonFrame + 1) % 2;
                    img.sprite = buttonSprites[buttonFrame];
                    hornImage.sprite = buttonSprites[buttonFrame];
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


        public void RingBell()
        {
            if (hornUsable)
            {
                // Only the remote panel matching panelType is closed before voting starts.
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
