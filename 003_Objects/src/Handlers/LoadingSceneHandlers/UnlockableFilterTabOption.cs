/*
 * Partial serializable struct that holds the array of sub-tab options for one filter tab.
 */
using System;

namespace Handlers.LoadingSceneHandlers;

[Serializable]
public partial struct UnlockableFilterTabOption
{
    public UnlockableFilterSubTabOption[] subTabOptions;
}
