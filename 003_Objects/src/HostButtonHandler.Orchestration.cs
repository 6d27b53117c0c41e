using System.Collections;
using Handlers.MenuSceneHandlers;
using Photon.Pun;
using UnityEngine.Events;

/// <summary>
/// Hosting a game: the room is made as the menu makes its rooms (its creation handler's map and mode, through the room
/// manager), and once the player is in it the game counts as hosted.
/// </summary>
public partial class HostButtonHandler
{
    /// <summary>Raised once the hosted room is joined.</summary>
    public UnityEvent onGameHosted = new UnityEvent();

    private IEnumerator Orchestration(bool isPrivate, EGameMode gameMode, EMap map, Objects.HangingOutInfo hangingOutInfo, Objects.SandboxInfo sandboxInfo)
    {
        MenuSceneHandler.Instance.CreateRoomNew(false, isPrivate, gameMode, map, hangingOutInfo, sandboxInfo);
        while (!PhotonNetwork.InRoom)
            yield return null;
        onGameHosted.Invoke();
    }
}
