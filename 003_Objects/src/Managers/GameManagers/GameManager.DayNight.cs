using System;
using Handlers.GameHandlers;

namespace Managers.GameManagers
{
    public partial class GameManager
    {
        private readonly CorpsePool corpsePool = new CorpsePool();

        public MapHandler GetMapHandler => MapHandler.Instance;

        /// <summary>The map in play, by the name of its scene; None when it is none of the named maps.</summary>
        public MapNames GetCurrentMap() =>
            GetMapHandler != null && Enum.TryParse(GetMapHandler.GetMap().name, out MapNames map) ? map : MapNames.None;

        /// <summary>Bloodhaven on its own maps, the standard game elsewhere.</summary>
        public GameType GetGameType => GetCurrentMap() == MapNames.None ? GameType.Standard : GameType.BloodHaven;


        public CorpsePool GetCorpsePool() => corpsePool;
    }
}
