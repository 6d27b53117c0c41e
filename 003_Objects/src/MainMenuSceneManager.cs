using UnityEngine;

/// <summary>The main menu scene's edge information: whether moving onto its buttons plays a sound.</summary>
public class MainMenuSceneManager : MonoBehaviour
{
    /// <summary>Whether the menu plays its sound effect (cleared to keep the next one quiet).</summary>
    public bool SoundEffect = true;
}
