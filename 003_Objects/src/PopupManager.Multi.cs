using System;

public partial class PopupManager
{
    /// <summary>The option picked last in a popup of several options.</summary>
    public int LastMultiChoice { get; private set; } = -1;

    /// <summary>Raised when an option of a popup of several options is picked.</summary>
    public event Action<int> OnMultiChoice;

    /// <summary>Goes on with the option picked.</summary>
    public void ProceedMulti(int choice)
    {
        LastMultiChoice = choice;
        OnMultiChoice?.Invoke(choice);
    }
}
