using System;

public partial class TutorialEvents
{
    /// <summary>Raised when the tutorial opens or closes the minimap.</summary>
    public static event Action onTutorial_OpenMinimap;
    public static event Action onTutorial_CloseMinimap;

    public static void OpenMinimap() => onTutorial_OpenMinimap?.Invoke();

    public static void CloseMinimap() => onTutorial_CloseMinimap?.Invoke();
}
