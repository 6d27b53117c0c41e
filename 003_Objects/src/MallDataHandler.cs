/*
 * Connects the mall scene to the mall data that the lobby manager sends and passes that data to
 * the current room handler. LoadMap requests store items and stats and subscribes
 * RefreshMallPackage to OnMallDataUpdated. UnloadMap and OnDestroy unsubscribe it. Each update is
 * merged into the single mallPackage before it is forwarded.
 */
using UnityEngine;
using Utilities;

public partial class MallDataHandler : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Created with the handler. RefreshMallPackage writes into it, so it must be set
    /// before data arrives.
    /// </summary>
    private MallPackage mallPackage = new MallPackage();
    private MallRoomHandler currentRoomHandler = default;

    public MallRoomHandler CurrentRoomHandler => currentRoomHandler;

    #endregion

    #region Methods

    /// <summary>
    /// Unsubscribing here as well covers a handler that is destroyed without UnloadMap. Removing a
    /// handler that is no longer subscribed has no effect.
    /// </summary>
    private void OnDestroy()
    {
        mallPackage = null;

        var mallLobbyManager = LobbyManager.Instance;

        if (mallLobbyManager != null)
            mallLobbyManager.OnMallDataUpdated -= RefreshMallPackage;
    }

    /// <summary>
    ///  Called when Loading scene (TempLoader.cs)
    /// </summary>
    public void LoadMap()
    {
        // Create data table
        PlayFabHandler.Instance.GetStoreItemsSpecific();

        // Update data on server
        PlayFabHandler.Instance.RequestMallStats();

        var mallLobbyManager = LobbyManager.Instance;

        if (mallLobbyManager != null)
            mallLobbyManager.OnMallDataUpdated += RefreshMallPackage;
    }

    /// <summary>
    ///  Called when Unloading scene (ExitToLobbyProcess.cs)
    /// </summary>
    public void UnloadMap()
    {
        // Remove data table
        if(PlayFabHandler.Instance)
            PlayFabHandler.Instance.UpdateStoreSpecific();

        var mallLobbyManager = LobbyManager.Instance;

        if (mallLobbyManager != null)
            mallLobbyManager.OnMallDataUpdated -= RefreshMallPackage;
    }

    public void RefreshMallPackage(object[] data)
    {
        bool call = false;

        // Slot 0 must hold MallTitleData and slot 1 MallUserData, or the cast throws. Later slots
        // are ignored, and a null slot keeps the earlier value. With {null, user} only the player
        // data changes, and the room is still refreshed.
        for (int i = 0; i < data.Length; i++)
        {
            // MallTitleData
            if (i == 0)
            {
                var title = (MallTitleData)data[i];

                if (title != null)
                {
                    mallPackage.MallTitleData = title;
                    call = true;
                }
            }
            // MallUserData
            else if (i == 1)
            {
                var user = (MallUserData)data[i];

                if (user != null)
                {
                    mallPackage.MallPlayerData = user;
                    call = true;
                }
            }
        }

        // Nothing is forwarded when no slot carried data or when no room handler is set.
        if (!call || currentRoomHandler == null)
            return;

        currentRoomHandler.RefreshData(mallPackage);
    }

    #endregion
}
