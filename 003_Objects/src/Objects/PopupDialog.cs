using System;
using TMPro;
using UnityEngine;

namespace Objects
{
    /// <summary>
    /// A dialog popped over the screen: a title, a label and an OK action (which gets the dialog, to dismiss it),
    /// set up by chained calls after Pop.
    /// </summary>
    public class PopupDialog : MonoBehaviour
    {
        /// <summary>Which buttons the dialog has.</summary>
        public enum TYPE
        {
            Ok,
            OkCancel,
            Warning
        }

        [SerializeField] private TextMeshProUGUI titleText;
        [SerializeField] private TextMeshProUGUI labelText;

        private Action<PopupDialog> okAction;
        private bool dismissOnMainThread;

        public TYPE Type { get; private set; }
        public string Title { get; private set; } = string.Empty;
        public string Label { get; private set; } = string.Empty;

        /// <summary>Opens a dialog of the type (from the Resources prefab "PopupDialog" when there is one).</summary>
        public static PopupDialog Pop(TYPE type = TYPE.Ok)
        {
            PopupDialog prefab = Resources.Load<PopupDialog>("PopupDialog");
            PopupDialog dialog = prefab != null ? Instantiate(prefab) : new GameObject("PopupDialog").AddComponent<PopupDialog>();
            dialog.Type = type;
            return dialog;
        }

        public PopupDialog SetTitle(string title)
        {
            Title = title;
            if (titleText != null) titleText.text = title;
            return this;
        }

        public PopupDialog SetLabel(string label)
        {
            Label = label;
            if (labelText != null) labelText.text = label;
            return this;
        }

        /// <summary>What OK does; it gets the dialog (to dismiss it).</summary>
        public PopupDialog SetOkAction(Action<PopupDialog> action)
        {
            okAction = action;
            return this;
        }

        /// <summary>Whether the dialog closes on the main thread (on the player loop) when dismissed from a callback.</summary>
        public PopupDialog SetDismissOnMainThread(bool onMainThread)
        {
            dismissOnMainThread = onMainThread;
            return this;
        }

        /// <summary>Keeps the dialog over scene loads.</summary>
        public PopupDialog DontDestroyOnLoad()
        {
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
            return this;
        }

        /// <summary>Names the dialog's object.</summary>
        public PopupDialog Name(string dialogName)
        {
            gameObject.name = dialogName;
            return this;
        }

        /// <summary>The player pressed OK.</summary>
        public void Ok()
        {
            if (okAction != null)
                okAction(this);
            else
                Dismiss();
        }

        /// <summary>Closes the dialog.</summary>
        public void Dismiss()
        {
            if (dismissOnMainThread)
                Destroy(gameObject);
            else
                DestroyImmediate(gameObject);
        }
    }
}
