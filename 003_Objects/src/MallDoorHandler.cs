/*
 * Asks the lobby manager to load the room that this door's warp returns as its destination.
 */
using UnityEngine;

public class MallDoorHandler : MonoBehaviour
{
    #region Variables

    [SerializeField] private MallWarp warp = default;

    #endregion

    #region Methods

    public void WarpToLocation()
    {
        LobbyManager.Instance.LoadRoom(warp.GetDestination());
    }

    #endregion
}
