using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>Where a player (re)spawns: its position and rotation, and where its camera sits.</summary>
    public class PlayerSpawnSettings
    {
        /// <summary>A position and a rotation.</summary>
        public struct SpawnTransform
        {
            public Vector3 position;
            public Quaternion rotation;
        }

        public SpawnTransform playerTransform = new SpawnTransform { rotation = Quaternion.identity };

        /// <summary>The camera's place; while it is the player's own, the camera sits at cameraTransformOffset from it.</summary>
        public SpawnTransform cameraTransform = new SpawnTransform { rotation = Quaternion.identity };

        public Vector3 cameraTransformOffset;
    }
}
