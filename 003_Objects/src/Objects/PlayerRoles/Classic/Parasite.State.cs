using Photon.Realtime;

namespace Objects.PlayerRoles.Classic
{
    public partial class Parasite
    {
        /// <summary>The player the parasite aims at (its Photon player).</summary>
        private Player currentTarget;

        /// <summary>Whether the parasite's kill waits for the next button.</summary>
        private bool pending;

        /// <summary>Seconds the parasite's movement is held back.</summary>
        private float movementBufferTime;
    }
}
