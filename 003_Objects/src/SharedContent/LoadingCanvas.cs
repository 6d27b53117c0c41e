using UnityEngine;

namespace SharedContent
{
    /// <summary>The canvas drawn over the loading screens, which holds the confirm dialog.</summary>
    public class LoadingCanvas : Singleton<LoadingCanvas>
    {
        public Canvas canvas;
        public ConfirmDialog confirmDialog;
    }
}
