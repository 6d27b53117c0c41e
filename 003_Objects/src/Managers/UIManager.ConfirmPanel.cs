using System.Collections;

namespace Managers
{
    public partial class UIManager
    {
        /// <summary>The confirm-or-cancel question shown now; null when none is.</summary>
        public ConfirmPanelReferenceData openConfirmPanel;

        /// <summary>Shows the question once the frame's UI is built; it stays until confirmed or cancelled.</summary>
        public IEnumerator CreateConfirmOrCancelPanel(ConfirmPanelReferenceData data)
        {
            yield return null;
            openConfirmPanel = data;
        }
    }
}
