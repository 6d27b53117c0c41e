namespace Prefabs.UI.Task_Panels
{
    public partial class ReactorStatusCheck
    {
        /// <summary>Starts the check over: every box can be clicked again.</summary>
        public void ResetIO() => ResetBox();
    }
}
