using System.Linq;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The entity's look as the morphing roles change it, and how the roles see it: a bot, ready,
    /// invisible, where it stands, who is closest to it.
    /// </summary>
    public abstract partial class PlayableEntity
    {
        private int? ownColorId;
        private float morphEndTime = float.PositiveInfinity;

        /// <summary>Whether an AI plays the entity.</summary>
        public bool IsBot => this is AIController;

        /// <summary>Whether the entity has spawned and is set up.</summary>
        public bool IsReady => IsInitialized;

        public bool Invisible => IsInvisible;

        /// <summary>The room the entity stands in.</summary>
        public string LocalLocation => RoomName;

        /// <summary>The name shown while the entity wears another's look; null when it wears its own.</summary>
        public string MorphName { get; private set; }

        /// <summary>Seconds the borrowed look lasts (infinity for one without an end; 0 when it wears its own).</summary>
        public float MorphTimer => !IsMorphed ? 0f : Mathf.Max(0f, morphEndTime - Time.time);

        /// <summary>Takes the source's look (its colour and the name given) for the seconds given (0: until cleared).</summary>
        public void SetOutfit(PlayableEntity source, float duration, string shownName)
        {
            if (source == null) return;
            ownColorId ??= ColorId;
            SetColor(source.ColorId);
            MorphName = shownName;
            IsMorphed = true;
            morphEndTime = duration > 0f ? Time.time + duration : float.PositiveInfinity;
        }

        /// <summary>Goes back to the entity's own look.</summary>
        public void ClearOutfit()
        {
            if (ownColorId.HasValue) SetColor(ownColorId.Value);
            ownColorId = null;
            MorphName = null;
            IsMorphed = false;
            morphEndTime = float.PositiveInfinity;
        }

        /// <summary>The user id of the living entity closest to this one; null when it is alone.</summary>
        public string ClosestPlayer =>
            PlayableEntities.Values
                .Where(e => e != null && e != this && e.IsAlive)
                .OrderBy(e => Vector2.Distance(e.transform.position, transform.position))
                .FirstOrDefault()?.UserID;
    }
}
