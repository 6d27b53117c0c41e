using UnityEngine;

namespace Prefabs.UI.Task_Panels.Godzilla
{
    public partial class GrabManga_IO
    {
        /// <summary>The panel's own rect: the buy area a book is dropped in.</summary>
        private RectTransform panelRect => (RectTransform)transform;
    }
}
