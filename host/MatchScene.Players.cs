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
        /// spawned (host/OtherPlayers.cs), the HUD's theme, the colours the roles' buttons take, and the lobby's game
        /// settings (MatchScene.Settings.cs).
        /// </summary>
        static void Players(GameManager game, MapManager map, PlayerSpawner spawner, GameObject hud)
        {
            OtherPlayers.Hear(game, spawner);
            Child<Theme>(hud, "Theme");
            LobbySettings(map, hud, game.GetComponent<Velnodex.RoomClient>());
        }
    }
}
