namespace Handlers.Sandbox
{
    public partial class SandboxSabotageUI
    {
        /// <summary>When the sabotage is this one, it is shown left out (not assignable) or not.</summary>
        public void AdjustExcludedSabotage(string sabotageId, bool assignable)
        {
            if (sabotageId != GetSabotageId())
                return;
            isExcluded = !assignable;
            SetExcluded(isExcluded);
        }
    }
}
