/*
 * Places the assigned players at the spawn settings with the same index and moves the main camera
 * for the local player. Players or settings beyond the shorter list are left untouched.
 */
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers.GameManagers
{
    public partial class MallEvents
    {
        /// <summary>
        /// Puts the players (in the order they were assigned) at their spawn settings; the local
        /// player's camera goes to its camera place.
        /// </summary>
        private void RespawnPlayers(MapData mapData, PlayerSpawnSettings[] settings)
        {
            var players = PlayersManager.Instance.AssignedEntities;
            for (int i = 0; i < players.Count && i < settings.Length; i++)
            {
                PlayableEntity player = players[i];
                PlayerSpawnSettings setting = settings[i];
                player.transform.SetPositionAndRotation(setting.playerTransform.position, setting.playerTransform.rotation);

                Camera camera = Camera.main;
                if (!player.IsLocal || camera == null)
                    continue;
                // When the camera place equals the player place, the offset is rotated by the
                // camera rotation and added; an offset of (0,0,-10) with no rotation puts the
                // camera 10 units back along z.
                bool sharesPlayer = setting.cameraTransform.position == setting.playerTransform.position;
                Vector3 cameraPosition = sharesPlayer
                    ? setting.cameraTransform.position + setting.cameraTransform.rotation * setting.cameraTransformOffset
                    : setting.cameraTransform.position;
                camera.transform.SetPositionAndRotation(cameraPosition, setting.cameraTransform.rotation);
            }
        }
    }
}
