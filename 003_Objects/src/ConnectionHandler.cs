using UnityEngine;

/// <summary>The local client's connection to the game's servers.</summary>
public static class ConnectionHandler
{
    /// <summary>Drops the local client's master connection and sends it back to the main menu, logging why.</summary>
    public static void KickLocalClientToLobby(string error)
    {
        Debug.LogError(error);
        _MasterHandler.GetMasterHandler().GetServerConnection().Close();
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
    }
}
