using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;
using UnityEngine;
using static Host.SceneBuilder;

namespace Host
{
    public static partial class MatchScene
    {
        /// <summary>
        /// What the match's players need of the scene: the other players in the room shown once the local player has
        /// spawned (host/OtherPlayers.cs), and the HUD's theme, the colours the roles' buttons take.
        /// </summary>
        static void Players(GameManager game, PlayerSpawner spawner, GameObject hud)
        {
            OtherPlayers.Hear(game, spawner);
            Child<Theme>(hud, "Theme");
        }
    }
}
