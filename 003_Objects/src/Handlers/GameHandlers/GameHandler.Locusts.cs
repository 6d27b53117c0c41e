namespace Handlers.GameHandlers
{
    public partial class GameHandler
    {
        /// <summary>Whether the warlock's locusts swarm, and whether this screen shows their effect.</summary>
        public bool LocustsActive { get; private set; }
        public bool LocustEffectShown { get; private set; }

        public void SetLocusts(bool active) => LocustsActive = active;

        public void SetLocustEffect(bool shown) => LocustEffectShown = shown;
    }
}
