namespace Prefabs.UI.Task_Panels.Common;

public abstract partial class DraggableTaskPanel
{
    /// <summary>The panel is taken: it comes over the other panels and becomes the selected one.</summary>
    public void GrabPanel()
    {
        transform.SetAsLastSibling();
        SelectedPanel = this;
    }
}
