namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// An entity's fog of war state: Prompt while hidden, Start while visible, Break while the
    /// hidden state is broken, Idle when off; pTaskState keeps the state before the last change.
    /// </summary>
    public class EntityTaskChecker
    {
        private readonly PlayableEntity owner;

        public ETaskState currentTaskState = ETaskState.Idle;
        public ETaskState pTaskState = ETaskState.Idle;

        public EntityTaskChecker(PlayableEntity owner) => this.owner = owner;

        /// <summary>Whether the fog of war hides the map from the entity.</summary>
        public bool IsHidden => currentTaskState == ETaskState.Prompt || currentTaskState == ETaskState.Break;

        /// <summary>Breaks the current state (hidden or not), keeping the one it left.</summary>
        public void BreakVisibility() => SetState(ETaskState.Break);

        /// <summary>Makes the entity hidden by the fog (false) or visible (true).</summary>
        public void VisibilityChange(bool visible) => SetState(visible ? ETaskState.Start : ETaskState.Prompt);

        private void SetState(ETaskState state)
        {
            pTaskState = currentTaskState;
            currentTaskState = state;
            owner.VisibilityChanged();
        }
    }
}
