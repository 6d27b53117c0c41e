using Handlers.GameHandlers.PlayerHandlers;

namespace Objects.PlayerRoles.Classic
{
    public partial class Delusional
    {
        /// <summary>The delusional sees less (a blur over its sight) at the start of each round.</summary>
        private void ReducedVision()
        {
            if (Owner == null) return;
            var blur = BlurryVision.GetFrom(Owner);
            blur.Radius = 10f;
            blur.Repeating = false;
        }
    }
}
