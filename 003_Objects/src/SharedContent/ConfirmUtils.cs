using System.Threading.Tasks;
using UnityEngine;

namespace SharedContent
{
    /// <summary>
    /// Asks the player a question on a canvas's confirm dialog; true once confirmed, false once
    /// cancelled (or at once when the canvas has no dialog).
    /// </summary>
    public static class ConfirmUtils
    {
        /// <summary>sortingOrder: the order the canvas is drawn at meanwhile; scene: the scene asking, which the dialog is named after.</summary>
        public static Task<bool> Show(string message, string confirm, string cancel, LoadingCanvas canvas, int sortingOrder, string scene)
        {
            ConfirmDialog dialog = canvas != null ? canvas.confirmDialog : null;
            if (dialog == null) return Task.FromResult(false);

            if (canvas.canvas != null) canvas.canvas.sortingOrder = sortingOrder;
            dialog.name = $"Confirm ({scene})";
            dialog.messageText.text = message;
            dialog.confirmText.text = confirm;
            dialog.cancelText.text = cancel;
            dialog.gameObject.SetActive(true);

            var answer = new TaskCompletionSource<bool>();
            void Answer(bool confirmed)
            {
                dialog.confirmButton.onClick.RemoveAllListeners();
                dialog.cancelButton.onClick.RemoveAllListeners();
                dialog.gameObject.SetActive(false);
                answer.TrySetResult(confirmed);
            }
            dialog.confirmButton.onClick.AddListener(() => Answer(true));
            dialog.cancelButton.onClick.AddListener(() => Answer(false));
            return answer.Task;
        }
    }
}
