using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Objects.UI
{
    public partial class MapRoom
    {
        /// <summary>The artifacts outside this room, the shown ones only when onlyVisible is set.</summary>
        public List<Artifact> CalculateNearbyArtifacts(bool onlyVisible) =>
            Object.FindObjectsOfType<Artifact>()
                .Where(a => a.GetComponentInParent<MapRoom>() != this && (!onlyVisible || a.IsVisible()))
                .ToList();

        /// <summary>The living players outside this room, whom a transformed crow makes glow.</summary>
        public List<PlayableEntity> TransformedCrowGlowTargets =>
            PlayableEntity.PlayableEntities.Values.Where(p => p != null && p.IsAlive && p.Room() != this).ToList();
    }
}
