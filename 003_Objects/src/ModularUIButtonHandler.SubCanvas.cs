using BetterUIElements;

public partial class ModularUIButtonHandler
{
    /// <summary>The button's sub canvas group (which follows a parent canvas group); null when it has none.</summary>
    public UISubCanvasGroup canvasGroup => GetComponent<UISubCanvasGroup>();
}
