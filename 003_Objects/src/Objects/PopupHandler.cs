/*
 * Builds its own canvas and text object on first access and shows one message at a time, then
 * hides it with a timer coroutine. A new message replaces the text and restarts the timer, so only
 * the latest duration counts.
 */
using System.Collections;
using TMPro;
using UnityEngine;

namespace Objects
{
    /// <summary>Shows short messages over the game, each for a while.</summary>
    public class PopupHandler : MonoBehaviour
    {
        private static PopupHandler instance;
        private TextMeshProUGUI text;
        private Coroutine hiding;

        /// <summary>
        /// The Unity null check treats a destroyed instance as missing, for example after a scene
        /// load, and builds a new one on the next access.
        /// </summary>
        public static PopupHandler Instance => instance != null ? instance : instance = MakeInstance();

        /// <summary>The message shown now; empty when none is.</summary>
        public string Shown => text != null && text.gameObject.activeSelf ? text.text : string.Empty;

        private static PopupHandler MakeInstance()
        {
            var root = new GameObject(nameof(PopupHandler));
            root.AddComponent<Canvas>();
            var handler = root.AddComponent<PopupHandler>();
            var label = new GameObject("Popup Text");
            // Passing false keeps the child's local transform as it was created.
            label.transform.SetParent(root.transform, false);
            handler.text = label.AddComponent<TextMeshProUGUI>();
            // The label starts hidden, so Shown reads empty until ShowGeneric runs.
            label.SetActive(false);
            return handler;
        }

        /// <summary>Shows the message for the seconds given, replacing the one shown.</summary>
        public void ShowGeneric(string message, float duration = 3f)
        {
            text.text = message;
            text.gameObject.SetActive(true);
            // Stops the earlier timer so it cannot hide the new message early.
            if (hiding != null) StopCoroutine(hiding);
            hiding = StartCoroutine(HideAfter(duration));
        }

        private IEnumerator HideAfter(float duration)
        {
            yield return new WaitForSeconds(duration);
            text.gameObject.SetActive(false);
            // Cleared so the next ShowGeneric does not try to stop a coroutine that has finished.
            hiding = null;
        }
    }
}
