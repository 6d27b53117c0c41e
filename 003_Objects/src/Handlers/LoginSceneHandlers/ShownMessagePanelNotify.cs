using System;
using System.Collections.Generic;
using UnityEngine;

namespace Handlers.LoginSceneHandlers
{
    /// <summary>
    /// Shows a message on the login scene's message panel, with the buttons given; the last message
    /// stays readable here.
    /// </summary>
    public static class ShownMessagePanelNotify
    {
        public static string LastMessage { get; private set; }

        public static void ShowPanel(string message, List<(string title, Action onClick)> buttons)
        {
            LastMessage = message;
            Debug.Log($"[Message] {message}");
            if (ShowMessagePanelHandler.Instance != null) ShowMessagePanelHandler.Instance.Show(message, buttons);
        }
    }
}
