using System.Collections.Generic;

namespace Handlers
{
    /// <summary>
    /// The plugin sources the client loads; local custom ones can be removed by index.
    /// </summary>
    public class PluginHandler : Singleton<PluginHandler>
    {
        public List<string> localCustomPluginSources = new();

        public void RemoveLocalCustomPluginSource(int index)
        {
            if (index >= 0 && index < localCustomPluginSources.Count)
                localCustomPluginSources.RemoveAt(index);
        }
    }
}
