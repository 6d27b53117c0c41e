namespace Assets.Scripts.Objects
{
    /// <summary>
    /// The goose's behaviour tasks; ForceRun names the tasks that can be made to run whatever the goose does.
    /// </summary>
    public class BehaviorTaskAIGoose
    {
        public enum ForceRun
        {
            Throbber
        }
    }
}
