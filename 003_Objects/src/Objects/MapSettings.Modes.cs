using System.Collections.Generic;
using System.Linq;
using Handlers;

namespace Objects
{
    public partial class MapSettings
    {
        /// <summary>The modes the map offers.</summary>
        public List<GameModeHandler> GameModes => (gameModeHandlers ?? new GameModeHandler[0]).Where(m => m != null).ToList();
    }
}
