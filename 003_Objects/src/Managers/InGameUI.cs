using System.Collections;
using TMPro;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The in-game UI of the modes: the room's name, the collector bar, the overhead health bar,
    /// the kill text, and the custom texts with their countdowns.
    /// </summary>
    public class InGameUI : MonoBehaviour
    {
        /// <summary>How long the kill text stays up.</summary>
        public const float KILL_TEXT_SECONDS = 3f;

        [SerializeField] private TMP_Text roomText;
        [SerializeField] private GameObject otherKillText;
        [SerializeField] private GameObject overheadHealthBar;

        public RectTransform CollectorBar;
        public CustomInGameText CustomText;

        public CustomInGameText GetCustomInGameText() => CustomText;

        public void SetRoomText(string text)
        {
            if (roomText != null)
                roomText.text = text;
        }

        public void EnableOverheadHealthBar()
        {
            if (overheadHealthBar != null)
                overheadHealthBar.SetActive(true);
        }

        /// <summary>Shows that another player was killed, for a few seconds.</summary>
        public void ShowOtherKillText()
        {
            if (otherKillText == null)
                return;
            otherKillText.SetActive(true);
            StartCoroutine(HideAfter(otherKillText, KILL_TEXT_SECONDS));
        }

        private static IEnumerator HideAfter(GameObject shown, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            shown.SetActive(false);
        }
    }

    /// <summary>The mode's custom texts on screen, each with its countdown slot.</summary>
    public class CustomInGameText : MonoBehaviour
    {
        public CountdownInstance[] IngameCountdownInstances = new CountdownInstance[0];

        /// <summary>Starts the slot's countdown from the seconds given.</summary>
        public void SetCountdownInstance(CountdownInstance instance, float seconds) => instance.Begin(seconds);

        /// <summary>Stops and hides the slot.</summary>
        public void KillSpecificInstance(CountdownInstance instance) => instance.Stop();

        public void KillAllText()
        {
            foreach (CountdownInstance instance in IngameCountdownInstances)
                if (instance != null)
                    instance.Stop();
        }
    }

    /// <summary>A countdown on screen: the seconds left, shown whole, until it runs out and hides.</summary>
    public class CountdownInstance : MonoBehaviour
    {
        [SerializeField] private TMP_Text label;

        public float Remaining { get; private set; }

        public bool IsRunning { get; private set; }

        public void Begin(float seconds)
        {
            Remaining = seconds;
            IsRunning = seconds > 0f;
            gameObject.SetActive(true);
            Show();
        }

        public void Stop()
        {
            IsRunning = false;
            Remaining = 0f;
            gameObject.SetActive(false);
        }

        private void Update()
        {
            if (!IsRunning)
                return;
            Remaining = Mathf.Max(0f, Remaining - Time.deltaTime);
            Show();
            if (Remaining <= 0f)
                Stop();
        }

        private void Show()
        {
            if (label != null)
                label.text = Mathf.CeilToInt(Remaining).ToString();
        }
    }
}
