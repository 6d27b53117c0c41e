/*
 * Owns the door array and keeps doors in step with the network. Awake numbers each door, hooks
 * knock and exit events, and replays remote players already moving as if they had just joined.
 * Local knocks and exits are broadcast through the knock handlers and also played locally, while
 * incoming events call OpenDoor and CloseDoor with remote set so nothing is resent.
 * CheckDoorStateValidity, polled by every door, recolours icons and sets each non-DoNotDisturb
 * door to Closed or Open depending on whether any remote player is moving on screen.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Coffee.UIExtensions;
using Photon.Realtime;
using UnityEngine;
using Handlers.GameHandlers.PlayerHandlers;
using APIs.DragAndDrop;

/// This class handles the networking of knock knocks and the valid states of the doors
public class LoungeDoorHandler : Singleton<LoungeDoorHandler>
{
    /// <summary>
    /// Array position is the door index given to Initialize and used in network messages and log
    /// rows.
    /// </summary>
    public LoungeDoor[] doors;
    /// <summary>
    /// Time.time of this client's last knock, shared by all doors for throttling.
    /// </summary>
    public float lastGlobalKnock;
    
    protected override void Awake()
    {
        base.Awake();
        
        for (int i = 0; i < doors.Length;i++)
        {
            doors[i].Initialize(i);
        }
        
        // When notFromSplashscreen is set, Awake stops after numbering, so no network events are
        // hooked and no initial validity check runs.
        if (AppConfigs.Instance.notFromSplashscreen) return;
        
        App.MasterHandler.KnockHandlers.KnockOnDoorEvent += KnockDoor;
        App.MasterHandler.KnockHandlers.ExitDoorEvent += ExitDoor;
        
        foreach (var player in App.MasterHandler.RoomHandler.PlayerList)
        {
            // Only remote players that are already moving and are not minigame markers are
            // replayed.
            if (player.Owner.IsLocal || !player.IsMoving || player.IsMiniGameMarker) continue;

            PlayerJoined(player.Owner);
        }

        CheckDoorStateValidity();
    }

    public void TryKnockOnDoor(int door)
    {
        // Knocks apply only to a Closed door and at most once per 0.3 s across all doors; a knock
        // at 10.0 s blocks any other until 10.3 s.
        if (doors[door].state != LoungeDoor.DoorState.Closed || Time.time - lastGlobalKnock < 0.3f) return;
        
        lastGlobalKnock = Time.time;
        
        App.MasterHandler.KnockHandlers.KnockOn(door);
        // Plays the knock locally as well as broadcasting it.
        KnockDoor(App.Realtime.Uid, door);
        
        AppLogger.LogSheets(new[]
            {
                App.Realtime.Authorization[0],
                App.Realtime.DisplayName,
                DateTime.Now.ToString("O"),
                "Knock Knock: Click Knock",
                "Description : Knock knock clicked any door",
                "PM_ID : 8510",
                "2",
                $"{15 * (door + 1)}",
            },
            AppLogger.SheetV1.KnockKnockClickDoor);
    }
    
    /// <summary>
    /// Opens the door locally, then broadcasts the exit through the knock handlers.
    /// </summary>
    public void TryExitDoor(int door)
    {
        doors[door].OpenDoor();
        
        if (doors[door].state == LoungeDoor.DoorState.DoNotDisturb) return;
        
        App.MasterHandler.KnockHandlers.ExitDoor(door);
    }
    
    /// <summary>
    /// Switches Closed to DoNotDisturb or back, showing the DND and red icons only in DoNotDisturb,
    /// and logs "any" or "none" to match; an Open door is left alone.
    /// </summary>
    public void DNDToggleDoor(int door)
    {
        switch (doors[door].state)
        {
            case LoungeDoor.DoorState.Closed:
                doors[door].state = LoungeDoor.DoorState.DoNotDisturb;
                doors[door].interactable.Icon.gameObject.SetActive(false);
                doors[door].interactable.IconDND.gameObject.SetActive(true);
                doors[door].interactable.IconRed.gameObject.SetActive(true);
                
                AppLogger.LogSheets(new[]
                    {
                        App.Realtime.Authorization[0],
                        App.Realtime.DisplayName,
                        DateTime.Now.ToString("O"),
                        "Knock Knock: Click DND",
                        "Description : Knock knock clicked DND",
                        "PM_ID : 8511",
                        "3",
                        $"{15 * (door + 1)}",
                        "",
                        "",
                        "any",
                    },
                    AppLogger.SheetV1.KnockKnockClickDND);
                break;
                
            case LoungeDoor.DoorState.DoNotDisturb:
            {
                AppLogger.LogSheets(new[]
                    {
                        App.Realtime.Authorization[0],
                        App.Realtime.DisplayName,
                        DateTime.Now.ToString("O"),
                        "Knock Knock: Click DND",
                        "Description : Knock knock clicked DND",
                        "PM_ID : 8511",
                        "3",
                        $"{15 * (door + 1)}",
                        "",
                        "",
                        "none",
                    },
                    AppLogger.SheetV1.KnockKnockClickDND);
                doors[door].state = LoungeDoor.DoorState.Closed;
                doors[door].interactable.Icon.gameObject.SetActive(true);
                doors[door].interactable.IconDND.gameObject.SetActive(false);
                doors[door].interactable.IconRed.gameObject.SetActive(false);
            }
                break;
        }
    }
    
    /// <summary>
    /// A knock is an open and an immediate close, both marked remote so neither sends an exit; the
    /// animator receives both triggers in the same frame.
    /// </summary>
    public void KnockDoor(string playerId, int door)
    {
        doors[door].OpenDoor(true);
        doors[door].CloseDoor(true);
    }
    
    /// <summary>
    /// Opens the door, logs the passing player, and closes it again 0.25 s later; as async void it
    /// returns to its caller at the await.
    /// </summary>
    public async void ExitDoor(string playerId, int door)
    {
        doors[door].OpenDoor(true);
        doors[door].Exit(playerId);

        await Task.Delay(TimeSpan.FromSeconds(0.25f));
        
        doors[door].CloseDoor(true);
    }

    /// <summary>
    /// The player count does not depend on the door, so every non-DoNotDisturb door gets the same
    /// result: one remote player moving on screen makes all of them Closed with the DND icon shown.
    /// </summary>
    public void CheckDoorStateValidity(string excludeIdFromCheck = "")
    {
        foreach (var col in doors)
        {
            if (col.state == LoungeDoor.DoorState.DoNotDisturb)
            {
                // A colour already white stays white; any other value is replaced by the theme
                // colour, and unchanged values are not rewritten.
                if (col.interactable.Highlight.color != Color.white) col.interactable.Highlight.color = ColorUtil.ColorTheme.Accent;
                if (col.interactable.IconWhite.color != Color.white) col.interactable.IconWhite.color = Color.white;
                if (col.interactable.IconRed.color != ColorUtil.ColorTheme.Alert) col.interactable.IconRed.color = ColorUtil.ColorTheme.Alert;
                if (col.interactable.IconDND.color != Color.white) col.interactable.IconDND.color = Color.white;
                
                continue;
            }

            var hasPlayers =
                App.MasterHandler.RoomHandler.PlayerList.Count(item => !item.IsLocal && item.IsMoving && !item.OutOfScreen);
            col.someoneLeaving = hasPlayers > 0;

            if (col.interactable.Highlight.color != Color.white) col.interactable.Highlight.color = ColorUtil.ColorTheme.Approve;
            if (col.interactable.IconWhite.color != Color.white) col.interactable.IconWhite.color = Color.white;
            if (col.interactable.IconRed.color != ColorUtil.ColorTheme.Attention) col.interactable.IconRed.color = ColorUtil.ColorTheme.Attention;

            col.interactable.IconDND.gameObject.SetActive(col.someoneLeaving);
            // State is set directly, with no animator trigger and no network call.
            col.state = col.someoneLeaving ? LoungeDoor.DoorState.Closed : LoungeDoor.DoorState.Open;
        }
    }

    /// <summary>
    /// The player's list position doubles as the door index, so the second player in the list is
    /// routed to doors[1]; a player not found in the list is ignored.
    /// </summary>
    private void PlayerJoined(Player player)
    {
        var index = App.MasterHandler.RoomHandler.PlayerList.IndexOf(player);

        if (index == -1) return;

        App.MasterHandler.RoomHandler.PlayerList[index].GetComponent<PlayerMovement>().FullStop();
        App.MasterHandler.RoomHandler.PlayerList[index].SetIsMoving(doors[index].dest, doors[index].insideToOutsideDirection.ToString()[..1].ToLower());

        CheckDoorStateValidity();

        // Upwards and Downwards come before Leftwards in the enum, so vertical doors enable
        // constant Y movement and horizontal ones constant X.
        App.MasterHandler.RoomHandler.PlayerList[index].GetComponent<ConstantMovementY>().enabled = doors[index].insideToOutsideDirection < LoungeDoor.Direction.Leftwards;
        App.MasterHandler.RoomHandler.PlayerList[index].GetComponent<ConstantMovementX>().enabled = doors[index].insideToOutsideDirection > LoungeDoor.Direction.Downwards;
        App.MasterHandler.RoomHandler.PlayerList[index].IsMoving = true;
        
        // Aligns the door's dest with the player's current position on the axis the player does
        // not travel, so a vertical door keeps the player's x.
        if(doors[index].insideToOutsideDirection < LoungeDoor.Direction.Leftwards) doors[index].dest.x = App.MasterHandler.RoomHandler.PlayerList[index].transform.position.x;
        else doors[index].dest.y = App.MasterHandler.RoomHandler.PlayerList[index].transform.position.y;
        
        // The player's target sits 0.2 units beyond the door's dest, against the up axis of the
        // interactable's bg transform.
        App.MasterHandler.RoomHandler.PlayerList[index].dest = doors[index].dest - (Vector2) doors[index].GetComponent<Interactable>().bg.transform.up * 0.2f;
        
        doors[index].CloseDoor(true);
    }
    
    /// <summary>
    /// Only recomputes door states.
    /// </summary>
    private void PlayerLeft(Player player)
    {
        CheckDoorStateValidity();
    }
}
