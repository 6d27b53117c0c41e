using System.Linq;
using UnityEngine;

namespace Handlers.LoadingSceneHandlers;

public partial struct UnlockableFilterTabOption
{
    /// <summary>The object the tab's filters are shown under.</summary>
    public Transform Parent;

    /// <summary>The tab's sub-tab filter lists, in order.</summary>
    public FilterOptionsByOrder[] filterOptionsByOrder;

    /// <summary>The tab's sub-tabs' applied filters.</summary>
    public SubTabFilterOption[] subTabFilterOptions;

    /// <summary>Whether any sub-tab's panel options differ from its applied filters.</summary>
    public bool IsDirty => subTabFilterOptions != null && subTabFilterOptions.Any(option => option != null && option.IsDirty);
}
