using System;
using Handlers.LobbyHandlers;
using UnityEngine;

namespace Handlers.LoadingSceneHandlers
{
    /// <summary>A sub-tab's filter list: the sub-tab's name, the object it is shown under, and its options.</summary>
    [Serializable]
    public class FilterOptionsByOrder
    {
        public string OptionName;
        public Transform Parent;
        public FilterOptionHandler[] List;
    }
}
