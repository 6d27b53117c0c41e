using System.Collections.Generic;

namespace Velnodex.Interactables
{
    /// <summary>
    /// The map's interactables: the Mayan torches by index, and whether the local player is busy with a medical pick up.
    /// </summary>
    public class InteractablesManager : Singleton<InteractablesManager>
    {
        public readonly Dictionary<int, MayanTorch> mayanTorches = new Dictionary<int, MayanTorch>();

        /// <summary>Set while the local player is dragging a medical pick up.</summary>
        public bool localPlayerMedical;

        public void RegisterMayanTorch(MayanTorch torch, int index) => mayanTorches[index] = torch;
    }
}
