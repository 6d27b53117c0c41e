namespace Prefabs.UI.Task_Panels.Arcade.MadQuacks
{
  public partial class MQSidePanel
  {
    /// <summary>Shows the current time and score on their digits.</summary>
    public void UpdateTimers()
    {
      SetVisualNumber(uintCurrentTime, ref timerSlots);
      SetVisualNumber(score, ref scoreSlots);
    }

    /// <summary>A new round: full time, the starting score, no bonus items.</summary>
    public void ResetTimers() => OnReset();
  }
}
