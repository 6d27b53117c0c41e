using System.Collections.Generic;

/// <summary>
/// The popcorn panels the carnival sets up: each gets its use input and a fresh start, and all
/// of them are reset together.
/// </summary>
public partial class MakePopcorn_IO
{
    private static readonly List<MakePopcorn_IO> panelsSetUp = new List<MakePopcorn_IO>();

    /// <summary>Readies the panel for the map: the use input it closes on, and a fresh start.</summary>
    public void Setup()
    {
        useInputAction = PlayerInputManager.Instance.FindAction(PInput.GameplayActions.Use);
        ResetIO();
        if (!panelsSetUp.Contains(this))
            panelsSetUp.Add(this);
    }

    /// <summary>Closes the panel when it is open.</summary>
    public void CloseUiPanel()
    {
        if (gameObject.activeInHierarchy)
            Close();
    }

    /// <summary>Resets every panel set up (those still in the scene).</summary>
    public static void ResetAll()
    {
        panelsSetUp.RemoveAll(panel => panel == null);
        foreach (MakePopcorn_IO panel in panelsSetUp)
            panel.ResetIO();
    }
}
