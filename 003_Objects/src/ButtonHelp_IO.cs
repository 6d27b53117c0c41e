using UnityEngine;

/// <summary>The help's buttons: the button that advances the help (its next button).</summary>
public class ButtonHelp_IO : Singleton<ButtonHelp_IO>
{
    /// <summary>A help button: its object (the handle shown while it can be pressed).</summary>
    [System.Serializable]
    public class HelpButton
    {
        public GameObject Handle;
    }

    /// <summary>The buttons that advance the help.</summary>
    [System.Serializable]
    public class AdvanceButtons
    {
        public HelpButton NextButton = new HelpButton();
    }

    [SerializeField] private AdvanceButtons advance = new AdvanceButtons();

    public AdvanceButtons ButtonAdvance() => advance;
}
