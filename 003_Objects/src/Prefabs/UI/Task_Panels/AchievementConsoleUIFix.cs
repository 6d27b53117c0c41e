namespace Prefabs.UI.Task_Panels
{
    /// <summary>The achievement effect of a console's board, restarted from the start when the board opens.</summary>
    public class AchievementConsoleUIFix : ConstantEffectFix
    {
    }
}
