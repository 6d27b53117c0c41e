using UnityEngine;

/// <summary>The options menu's root: the items under it are navigated as the options list.</summary>
public class OptionsUIManager : MonoBehaviour
{
    /// <summary>Whether the options menu shows.</summary>
    public bool IsOpen => isActiveAndEnabled;
}
