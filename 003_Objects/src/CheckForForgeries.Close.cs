public partial class CheckForForgeries
{
    /// <summary>The forgery was found: the task completes and the panel closes.</summary>
    private void ClosePanel() => CompleteAndClose();
}
