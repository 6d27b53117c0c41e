using System;
using System.Collections;
using System.Collections.Concurrent;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Managers
{
    /// <summary>
    /// The HUD's services: the centre message, the AFK mark, the event panel, the UI's input,
    /// and work queued from other threads to run after the next update.
    /// </summary>
    public partial class UIManager
    {
        public TMP_Text centerMessage;
        public GameObject afkIndicator;
        public GameObject eventPanel;
        public PlayerInput playerInput;

        private readonly ConcurrentQueue<Action> afterUpdate = new ConcurrentQueue<Action>();

        public static PlayerInput Input => Instance.playerInput;

        /// <summary>
        /// The UI is driven by a gamepad while one is plugged in.
        /// </summary>
        public static bool InGamepadMode => Gamepad.current != null;

        public static void ShowCenterMessage(string message)
        {
            if (Instance == null || Instance.centerMessage == null)
                return;
            Instance.centerMessage.text = message;
            Instance.centerMessage.gameObject.SetActive(true);
        }

        public void UpdateAFK(bool afk)
        {
            if (afkIndicator != null)
                afkIndicator.SetActive(afk);
        }

        public void CloseEventPanel()
        {
            if (eventPanel != null)
                eventPanel.SetActive(false);
        }

        public void AddFunctionAfterUpdate(Action action) => afterUpdate.Enqueue(action);

        private void Update()
        {
            while (afterUpdate.TryDequeue(out var action))
                action();
        }

        public IEnumerator IEnumWaitUIFrames(int frames, Action then)
        {
            for (int i = 0; i < frames; i++)
                yield return new WaitForEndOfFrame();
            then?.Invoke();
        }
    }
}
