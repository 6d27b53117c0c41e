namespace Prefabs.UI.Task_Panels.Common;

/// <summary>The panel games' achievements.</summary>
public abstract partial class TaskPanel
{
    /// <summary>The achievements the panel unlocks are ready: the player's achievement data is made on first use.</summary>
    protected void SetupAchievementSO() => _ = AchievementManager.m_instance;
}
