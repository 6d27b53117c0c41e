/*
 * Base for room handlers, with empty hooks. OnMapLoad passes its package to RefreshData, so a
 * subclass that overrides RefreshData also handles the map load.
 */
using UnityEngine;

public class MallRoomHandler : MonoBehaviour
{
    #region Variables

    #endregion

    #region Methods

    public virtual void OnMapLoad(MallPackage package)
    {
        RefreshData(package);
    }

    public virtual void OnMapUnload()
    {
    }

    public virtual void RefreshData(MallPackage package)
    {
    }

    #endregion
}
