namespace Handlers.PrefabAttachedHandlers
{
    public partial class BloodhavenUIMapHandler
    {
        public ReactorGlowState ReactorState { get; private set; }

        /// <summary>The map's animated glow plays the state (its state is named after it).</summary>
        public void SetReactorState(ReactorGlowState state)
        {
            ReactorState = state;
            if (GetAnimatedGlow() != null)
                GetAnimatedGlow().Play(state.ToString());
        }
    }
}
