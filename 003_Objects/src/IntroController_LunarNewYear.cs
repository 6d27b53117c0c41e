using UnityEngine;

/// <summary>The tutorial's pointer in the lunar new year event's dress, reached from the panels by static calls.</summary>
public class IntroController_LunarNewYear : TutorialPointer
{
    private static IntroController_LunarNewYear instance;

    protected override void Awake()
    {
        base.Awake();
        instance = this;
    }

    /// <summary>Whether the pointer shows now.</summary>
    public static bool isShowingTutorial => instance != null && instance.IsShowing;

    public static void ShowTutorialPointer() => instance?.Show(null);

    public static void ShowTutorialPointer(Vector3 position) => instance?.Show(position);

    public static void HidePointer() => instance?.Hide();
}
