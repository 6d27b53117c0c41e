using Photon.Pun;

namespace Objects.UI
{
    /// <summary>A spot a player stands on; its owner may hand it to a player allowed to swap.</summary>
    public class PlayerSpot : MonoBehaviourPun
    {
        /// <summary>The player asked for the spot: taken only when a swap was allowed, which it uses up.</summary>
        [PunRPC]
        public void TakeOwnership()
        {
            if (!LocalDataHandler.swapAllowed)
                return;
            LocalDataHandler.swapAllowed = false;
            photonView.RequestOwnership();
        }
    }
}
