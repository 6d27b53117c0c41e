using DG.Tweening;
using Handlers.GameHandlers;
using Managers.GameManagers;
using Networking;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

public interface IDestructableTask
{
    void OnDestruction(bool _isDark);

    /// <summary>
    /// Forwards to the Godzilla map's manager, so every destructable task shares one record of which
    /// buildings are destroyed.
    /// </summary>
    public static bool IsBuildingDestroyed
    (
        int _buildingIndex
    ) => GodzillaManager.Instance.IsBuildingDestroyed(_buildingIndex);
}
