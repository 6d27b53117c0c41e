using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Objects.PlayerRoles.Bloodhaven
{
    public partial class BHCSinEater
    {
        /// <summary>The game's input, where the sin eater binds its ability key.</summary>
        private InputManager InputManager => InputManager.Instance;

        private bool HasStatus(StatusType status) => Owner != null && Owner.HasStatus(status);

        /// <summary>Adds the artifacts to those the sin eater carries, and shows them on its gauge.</summary>
        private void AddAdditionalArtifactCollected(int count)
        {
            if (Owner == null) return;
            Owner.artifactManager.AddArtifacts(count);
            if (artifactGaugeButton != null)
                SetArtifactAbsorbed(Mathf.Clamp(Owner.artifactManager.ArtifactCount, 0, MAX_ARTIFACTS_ABSORBED));
        }
    }
}
