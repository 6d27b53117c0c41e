using Objects.UI;

namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>The spots the players stand on, by place.</summary>
        public PlayerSpot[] playerSpots = new PlayerSpot[0];
    }
}
