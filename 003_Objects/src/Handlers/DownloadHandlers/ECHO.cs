using System;
using System.Collections.Generic;
using UnityEngine;

namespace Handlers.DownloadHandlers
{
    /// <summary>The canvases of the ECHO interface.</summary>
    public enum ECHOUI
    {
        Download,
        Popup
    }

    /// <summary>
    /// A canvas being shown or hidden. The canvases here switch at once, so a toggle is complete as
    /// soon as it is made; a popup keeps its title, text and button.
    /// </summary>
    public class VisibilityEvent
    {
        public readonly GameObject canvas;

        public bool Visible { get; private set; }

        public bool IsComplete { get; private set; } = true;

        public string Title { get; private set; }
        public string Message { get; private set; }
        public string ButtonText { get; private set; }
        public bool Blocking { get; private set; }
        public Action ButtonAction { get; private set; }

        public VisibilityEvent(GameObject canvas) => this.canvas = canvas;

        public void Toggle(bool visible)
        {
            IsComplete = false;
            Visible = visible;
            if (canvas != null)
                canvas.SetActive(visible);
            IsComplete = true;
        }

        /// <summary>Shows the canvas as a popup with the title, text and a button running the action.</summary>
        public void ShowPanel(string title, string message, bool blocking, string buttonText, Action buttonAction)
        {
            Title = title;
            Message = message;
            Blocking = blocking;
            ButtonText = buttonText;
            ButtonAction = buttonAction;
            Toggle(true);
        }

        /// <summary>The popup's button was pressed: runs its action and hides the popup.</summary>
        public void PressButton()
        {
            var action = ButtonAction;
            Toggle(false);
            action?.Invoke();
        }
    }

    /// <summary>Waits in a coroutine until the canvas has finished showing or hiding.</summary>
    public class WaitForCompletion : CustomYieldInstruction
    {
        private readonly VisibilityEvent visibilityEvent;

        public WaitForCompletion(VisibilityEvent visibilityEvent) => this.visibilityEvent = visibilityEvent;

        public override bool keepWaiting => visibilityEvent != null && !visibilityEvent.IsComplete;
    }

    /// <summary>
    /// The ECHO interface: its canvases, each shown and hidden through its visibility event.
    /// </summary>
    public class ECHO : Singleton<ECHO>
    {
        [SerializeField] private GameObject downloadCanvas;
        [SerializeField] private GameObject popupCanvas;

        private readonly Dictionary<ECHOUI, VisibilityEvent> events = new Dictionary<ECHOUI, VisibilityEvent>();

        public VisibilityEvent GetCanvasVisibilityEvent(ECHOUI ui)
        {
            if (!events.TryGetValue(ui, out var visibilityEvent))
                events[ui] = visibilityEvent = new VisibilityEvent(ui == ECHOUI.Download ? downloadCanvas : popupCanvas);
            return visibilityEvent;
        }

        /// <summary>Whether any ECHO canvas is showing.</summary>
        public bool IsAnyVisible
        {
            get
            {
                foreach (var visibilityEvent in events.Values)
                    if (visibilityEvent.Visible) return true;
                return false;
            }
        }
    }
}
