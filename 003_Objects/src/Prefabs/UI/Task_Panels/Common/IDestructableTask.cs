using DG.Tweening;
using Handlers.GameHandlers;
using Networking;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

public interface IDestructableTask
{
    void OnDestruction(bool _isDark);

    /// <summary>
    /// Forwards to StateHandler, so every destructable task shares one record of which buildings
    /// are destroyed.
    /// </summary>
    public static bool IsBuildingDestroyed
    (
        int _buildingIndex
    ) => StateHandler.IsBuildingDestroyed(_buildingIndex);
}
