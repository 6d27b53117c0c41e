/*
 * Serializable settings for one filter sub-tab: its subtab string, whether it is the default, and
 * the FilterOptionHandler array it offers.
 */
using System;
using Handlers.LobbyHandlers;

namespace Handlers.LoadingSceneHandlers;

[Serializable]
public struct UnlockableFilterSubTabOption
{
    public string subtab;

    public bool isDefault;

    public FilterOptionHandler[] availableOptions;
}
