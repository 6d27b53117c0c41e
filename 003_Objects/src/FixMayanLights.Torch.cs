/// <summary>
/// The torch the panel lights, and opening the panel for it.
/// </summary>
public partial class FixMayanLights
{
    /// <summary>The torch being lit.</summary>
    public MayanTorch currentTorch;

    public void SetCurrentIndex(int index, MayanTorch torch)
    {
        targetTorch = index;
        currentTorch = torch;
    }

    /// <summary>Opens the panel for the torch set.</summary>
    public void Open()
    {
        gameObject.SetActive(true);
        OpenPanel(targetTorch);
    }
}
