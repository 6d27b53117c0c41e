using System.Collections.Generic;
using Handlers.GameHandlers.SpecialBehaviour;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// What the players see: whether a point lies in the local view, and the points revealed in a
    /// player's vision, by fixed tick.
    /// </summary>
    public partial class RaycastManager
    {
        /// <summary>A point revealed in a player's vision at a fixed tick.</summary>
        public struct RevealedPoint
        {
            public string playerId;
            public int tick;
            public Vector2 point;
            public bool fromAI;
        }

        public readonly List<RevealedPoint> RevealedPoints = new List<RevealedPoint>();

        /// <summary>Whether the local player sees the position (in the room given).</summary>
        public bool AskForPositionInVision(string roomId, Vector2 position) =>
            FogOfWar.Instance != null && FogOfWar.Instance.IsPointInsideView(position);

        public void RevealPointInVisionIntoPartitionForPhotonId(string playerId, int tick, Vector2 point, bool fromAI) =>
            RevealedPoints.Add(new RevealedPoint { playerId = playerId, tick = tick, point = point, fromAI = fromAI });
    }
}
