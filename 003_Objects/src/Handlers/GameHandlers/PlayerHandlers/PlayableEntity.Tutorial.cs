using System.Collections.Generic;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public abstract partial class PlayableEntity
    {
        /// <summary>Who the entity is in the tutorial's match: the role it plays.</summary>
        public class Identity
        {
            public RoleType playerRole;
        }

        /// <summary>The AI players the entity leads in the tutorial's match.</summary>
        public List<PlayableEntity> aiEntities = new List<PlayableEntity>();

        public Identity identity = new Identity();

        /// <summary>The name of the player the AI follows in the tutorial.</summary>
        public string tutorialPlayer;
    }
}
