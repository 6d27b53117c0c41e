using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// A player's properties as the transition screens read them: its id and name, whether it is
    /// active and alive (a screen may note a player's life on its own), its looks and its rank.
    /// </summary>
    public class EntityProps
    {
        /// <summary>A player's settings (its colour).</summary>
        public class EntitySettings
        {
            private readonly PlayableEntity entity;

            public EntitySettings(PlayableEntity entity) => this.entity = entity;

            public int PlayerColour => entity != null ? entity.ColorId : 0;
        }

        private readonly PlayableEntity entity;
        private bool? noted;

        public EntityProps(PlayableEntity entity)
        {
            this.entity = entity;
            Settings = new EntitySettings(entity);
        }

        public EntitySettings Settings { get; }

        public string ID => entity != null ? entity.UserID : null;

        public string Username => entity != null ? entity.Nickname : null;

        /// <summary>Whether the player is in the game (its object active).</summary>
        public bool IsActive => entity != null && entity.isActiveAndEnabled;

        /// <summary>Whether the player lives: as last noted by a screen, else as the entity is.</summary>
        public bool IsAlive
        {
            get => noted ?? (entity != null && entity.IsAlive);
            set => noted = value;
        }

        /// <summary>The goose body the player wears (its goose cosmetic).</summary>
        public int BodyId => entity != null && entity.Cosmetics != null ? entity.Cosmetics.gooseCosmetic : 0;

        public string EyesId => Eyes;

        public string Hat => entity != null && entity.Cosmetics != null ? entity.Cosmetics.Hat : null;

        public string Clothes => entity != null && entity.Cosmetics != null ? entity.Cosmetics.Clothes : null;

        public string Eyes => entity != null && entity.Cosmetics != null ? entity.Cosmetics.Eyes : null;

        /// <summary>The player's rank and experience before the game's rewards.</summary>
        public int PreviousRank;

        public int PreviousXP;
    }

    /// <summary>The player's script that knows the side it faces (effects are shown on its object).</summary>
    public class EntityPlayerHandler : MonoBehaviour
    {
        private PlayableEntity entity;

        public bool facingRight
        {
            get
            {
                if (entity == null)
                    entity = GetComponent<PlayableEntity>();
                return entity == null || entity.FacingRight;
            }
        }
    }

    public abstract partial class PlayableEntity
    {
        /// <summary>The player's scripts the screens reach.</summary>
        public class EntityScripts
        {
            private readonly PlayableEntity entity;
            private EntityPlayerHandler playerHandler;

            public EntityScripts(PlayableEntity entity) => this.entity = entity;

            public EntityPlayerHandler PlayerHandler =>
                playerHandler != null ? playerHandler
                : playerHandler = entity.GetComponent<EntityPlayerHandler>() ?? entity.gameObject.AddComponent<EntityPlayerHandler>();
        }

        private EntityProps props;
        private EntityScripts scripts;

        public EntityProps Props => props ??= new EntityProps(this);

        public EntityScripts Scripts => scripts ??= new EntityScripts(this);

        public EntityProps.EntitySettings Settings => Props.Settings;
    }
}
