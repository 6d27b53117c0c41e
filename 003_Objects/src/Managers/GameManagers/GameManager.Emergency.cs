using UnityEngine;

namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>The rod the emergency lightning strikes, and the bolt spawned at it.</summary>
        [SerializeField] private ParticleSystem lightningRod;
        [SerializeField] private GameObject lightningPrefab;

        public static ParticleSystem LightningRod => instance.lightningRod;

        /// <summary>A meeting can be called while the round is played.</summary>
        public bool CanMeet => IsInGame();

        public bool IsMeeting => IsInMeeting();

        /// <summary>Spawns a lightning bolt at the rod.</summary>
        public static void SpawnLightning()
        {
            if (instance.lightningPrefab != null)
                Instantiate(instance.lightningPrefab, instance.lightningRod.transform.position, Quaternion.identity);
        }
    }
}
