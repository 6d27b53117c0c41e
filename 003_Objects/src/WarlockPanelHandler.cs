/*
 * Manages the warlock's locust sabotage buttons. AddButtons creates a button for each locust room
 * the map handler returns and sets the duration on the button for the current room. For an
 * impostor it also assigns the locust task, emits potential-sabotage messages and turns locusts
 * on. Update feeds every button the room's LocustSwarm timer and rebuilds locustData each frame.
 * RemoveButtons reverses this and reapplies each player's locust effect, and LocustRoom sends the
 * chosen room to all clients.
 */
using System;
using System.Linq;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers.PlayerAK;
using Handlers.GameHandlers.SpecialBehaviour;
using Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers;
using Handlers.Maps;
using Handlers.Network;
using Newtonsoft.Json;
using Photon.Pun;
using UnityEngine;

public class WarlockPanelHandler : MonoBehaviour
{
    private void Awake()
    {
        // Unlike in LocustSwarmHandler, a duplicate here destroys its whole GameObject.
        if (WarlockPanelHandler.Instance)
        {
            UnityEngine.Object.Destroy(base.gameObject);
            return;
        }
        WarlockPanelHandler.Instance = this;
    }

    private void Update()
    {
        SabotageButtonHandler[] buttons = this.locustButtons;
        for (int i = 0; i < buttons.Length; i++)
        {
            // Every button checks against the same room-wide LocustSwarm timer.
            buttons[i].CheckDuration(SabotageManager.Instance.GetTimer(PhotonNetwork.CurrentRoom.Name, "LocustSwarm"));
        }
        if (AmbianceManager.locustCooldown >= 0f)
        {
            // locustData is rebuilt from taskButtonsData every frame, so the AmbianceManager
            // cooldown override is reapplied each frame while it is 0 or more.
            this.locustData = TaskManager.Instance.taskDataManager.taskButtonsData.UnityObjectToClass<SabotageButtonData>();
            this.locustData.cooldown = AmbianceManager.locustCooldown;
            return;
        }
        this.locustData = TaskManager.Instance.taskDataManager.taskButtonsData.UnityObjectToClass<SabotageButtonData>();
    }

    public void AddButtons()
    {
        foreach (string roomName in this.locustRooms)
        {
            // Rooms the map handler does not return are skipped, and a button without an
            // animatedButtonHandler is not kept.
            if (MapRoomsHandler.Instance.GetCemeteryMapsByName(roomName))
            {
                SabotageButtonHandler sabotageButtonHandler = ButtonHandler.Instance.AddButton(this.locustData, ESabotageType.NONE);
                if (sabotageButtonHandler != null && sabotageButtonHandler.animatedButtonHandler != null)
                {
                    sabotageButtonHandler.animatedButtonHandler.AddRoom(roomName);
                    // Append and ToArray build a new array for each added button.
                    this.locustButtons = this.locustButtons.Append(sabotageButtonHandler).ToArray<SabotageButtonHandler>();
                }
            }
        }
        foreach (SabotageButtonHandler locustButton in this.locustButtons)
        {
            // Only the button whose room is the player's current location gets the timer and sends
            // the support message.
            if (locustButton.animatedButtonHandler.room == RoomChecker.Instance.CurrentLocation.gameObject)
            {
                locustButton.SetSabotageDuration(SabotageManager.Instance.GetTimer(PhotonNetwork.CurrentRoom.Name, "LocustSwarm"));
                NewMain.localPlayer.CmdSendSabotageSupportMessage("LocustSwarm", 0, 0);
            }
        }
        // The impostor assigns the locust task to every other living player in a locust room. assignedCount
        // is counted but not read.
        if (NewMain.localPlayer.role == NewMain.ERole.Impostor)
        {
            int assignedCount = 0;
            for (int j = 0; j < PM.currentPlayers.Count; j++)
            {
                NewMain newMain = PM.currentPlayers[j];
                if (newMain != null)
                {
                    if (newMain != NewMain.localPlayer && newMain.alive)
                    {
                        foreach (string name in this.locustRooms)
                        {
                            if (newMain.virtualRoom.name == name)
                            {
                                assignedCount++;
                                newMain.AddTask(this.locustData.sabotageTaskId, 10f, true, false);
                            }
                        }
                    }
                    // This check runs for every non-null player, the local player and dead players
                    // included, so one message is sent per such player: five players send five.
                    if (newMain.myGameMode != EGameMode.PropHunt)
                    {
                        // trigger is false while a cooldown override is set or the swarm timer is
                        // running, and true otherwise.
                        if (AmbianceManager.locustCooldown >= 0f || SabotageManager.Instance.GetTimer(PhotonNetwork.CurrentRoom.Name, "LocustSwarm") > 0)
                        {
                            NewMain.SocketEmitMessage("GamePotentialSabotage", JsonConvert.SerializeObject(new NewMain.SocketMessage
                            {
                                socket_in_game = NewMain.localPlayer.inGame,
                                socket_data = this.locustData.sabotageTaskId,
                                trigger = false
                            }), false);
                        }
                        else
                        {
                            NewMain.SocketEmitMessage("GamePotentialSabotage", JsonConvert.SerializeObject(new NewMain.SocketMessage
                            {
                                socket_in_game = NewMain.localPlayer.inGame,
                                socket_data = this.locustData.sabotageTaskId,
                                trigger = true
                            }), false);
                        }
                    }
                }
            }
            GameHandler.Instance.SetLocusts(true);
        }
    }

    public void RemoveButtons()
    {
        // Locusts are switched off before the buttons are removed and the array is emptied.
        GameHandler.Instance.SetLocustEffect(false);
        GameHandler.Instance.SetLocusts(false);
        SabotageButtonHandler[] buttons = this.locustButtons;
        for (int i = 0; i < buttons.Length; i++)
        {
            ButtonHandler.Instance.RemoveButton(buttons[i]);
        }
        this.locustButtons = new SabotageButtonHandler[0];
        foreach (NewMain newMain in PM.currentPlayers)
        {
            if (newMain)
            {
                // Each player's effect is recomputed from that player's own room and the connected
                // rooms of PM.currentWarlock's virtual room.
                newMain.SetLocustEffect(newMain.LocusInRoom(), PM.currentWarlock.virtualRoom.connectedRooms, true);
            }
        }
    }

    public void OpenPanel()
    {
        // Found with FindObjectOfType, rather than through the Instance used by ClosePanel and
        // CheckPanelOpen.
        UnityEngine.Object.FindObjectOfType<ImpostorPanelHandler>().OpenPanel();
        UnityEngine.Object.FindObjectOfType<ButtonHandler>().LockButtons(false);
        for (int i = 0; i < this.locustButtons.Length; i++)
        {
            // Each button animation restarts at normalized time 0.
            this.locustButtons[i].spriteAnimator.Play(0, -1, 0f);
        }
    }

    public void ClosePanel()
    {
        ImpostorPanelHandler.Instance.ClosePanel();
    }

    public bool CheckPanelOpen()
    {
        return ImpostorPanelHandler.Instance.CheckPanelOpen();
    }

    public void ResetButtons()
    {
        for (int i = 0; i < this.locustButtons.Length; i++)
        {
            // Buttons are reset before the shared buttons are unlocked.
            this.locustButtons[i].ResetHandler();
        }
        this.LockButtons(false);
    }

    /// <summary>
    /// index must be a valid position in locustButtons. The room name is taken from the VirtualRoom
    /// on that button's room.
    /// </summary>
    public void LocustRoom(int index)
    {
        NewMain.localPlayer.GetComponent<PhotonView>().RPC("InitiateLocustWarlock", RpcTarget.All, new object[]
        {
            this.locustButtons[index].animatedButtonHandler.room.GetComponent<VirtualRoom>().name
        });
    }

    public void LockButtons(bool b)
    {
        ButtonHandler.Instance.LockButtons(b);
    }

    public static WarlockPanelHandler Instance;

    public SabotageButtonHandler[] locustButtons;

    public SabotageButtonData locustData;

    public string[] locustRooms;
}
