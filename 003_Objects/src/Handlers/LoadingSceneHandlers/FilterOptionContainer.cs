using System;
using System.Collections.Generic;
using Handlers.LobbyHandlers;

namespace Handlers.LoadingSceneHandlers
{
    /// <summary>The option handlers a filter panel holds for one kind of filter.</summary>
    [Serializable]
    public class FilterOptionContainer
    {
        public List<FilterOptionHandler> list = new List<FilterOptionHandler>();
    }
}
