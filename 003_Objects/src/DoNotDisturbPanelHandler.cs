/*
 * Handles the offline do-not-disturb sign panel for teleporter doors. OpenPanel sends the door
 * choice, shows the localised sign text, informs TutorialDND and blocks toggling on the local
 * client. ClosePanel undoes that, and both methods return at once when online. ToggleDND resends
 * the stored door and switches the local teleporter door. UpdateLeverState notifies the local
 * player when their door changes, and Update closes the panel whenever its conditions hold.
 */
using Assets.CoreScripts;
using Managers.GameManagers;
using Managers.PlayerManagers;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;

public class DoNotDisturbPanelHandler : MonoBehaviour
{
    public static DoNotDisturbPanelHandler Instance;

    private int                 targetDoor;
    public  TextMeshProUGUI     signText;
    public  AudioSource         source;
    public  AudioClip           flipClip;

    private void Awake() { Instance = this; }

    public void OpenPanel( int targetDoor )
    {
        if ( NetworkManager.Instance.IsOnline ) return;

        ClientSend.SendSwitchLocalPlayerTeleporterDoor( targetDoor );

        this.targetDoor   = targetDoor;
        // The localisation key is built from the door number; for example, door 2 reads
        // Game.DND_2.
        signText.text = TextConfig.GetDataString( $"Game.DND_{this.targetDoor}" );

        // Door 0 is reported as chosen; any other door is reported as not chosen.
        TutorialDND.Instance.UpdateChosenDND( this.targetDoor == 0 );

        // Update reads this flag to decide which set of close conditions applies.
        LocalClient.Client.isToggleBlocked = true;

        source.Stop();
        source.clip = flipClip;
        source.Play();
    }

    public void ClosePanel()
    {
        if ( NetworkManager.Instance.IsOnline ) return;

        // The sign text becomes the literal string "null", not a null reference.
        signText.text = "null";

        LocalClient.Client.isToggleBlocked = false;

        source.Stop();
        source.clip = null;

        TutorialDND.Instance.UpdateChosenDND( false );
    }

    public void ToggleDND()
    {
        // Uses the door stored by the last OpenPanel, or 0 if it never ran.
        int newDoor = this.targetDoor;

        source.Stop();
        source.clip = flipClip;
        source.Play();

        ClientSend.SendToggleDND( newDoor );

        // Skipped when targetQuery is null.
        LocalClient.Client.targetQuery?.SwitchLocalPlayerTeleporterDoor( newDoor );
    }

    public void UpdateLeverState( int updatingDoor )
    {
        int localPlayerDoor = LocalClient.Client.targetQuery.currentLocalPlayerTeleporterDoor;

        // Notifies only when the updated door is the local player's, and never in the tutorial
        // modes.
        if ( updatingDoor == localPlayerDoor && GameManager.GameMode != EGameMode.TutorialHunt &&
             GameManager.GameMode != EGameMode.TutorialHideSeek )
        {
            UIFactory.CreateNotification( TextConfig.GetDataString( $"Player.DND.Notification_{localPlayerDoor}" ) );
        }
    }

    private void UpdateLeverSprite()
    {
    }

    private void Update()
    {
        // While blocked, the panel closes on crushing, on a non-local client ready to teleport, on
        // death, or when locMan is locked. While unblocked, any living client satisfies the second
        // clause, so ClosePanel runs every frame.
        if ( LocalClient.Client.isToggleBlocked && ( LocalClient.Client.mods.Teleport.IsCrushing ||
                                                     ( !LocalClient.Client.IsLocal &&
                                                       LocalClient.Client.mods.Teleport.IsReadToTeleport() ) ||
                                                     LocalClient.Client.IsDead ||
                                                     ( LocalClient.Client.locMan != null &&
                                                       LocalClient.Client.locMan.IsLocked ) ) ||
             ( !LocalClient.Client.isToggleBlocked && ( LocalClient.Client.mods.Teleport.IsNotTeleporting() == false ||
                                                        ( !LocalClient.Client.mods.Teleport.IsCrushing &&
                                                          ( LocalClient.Client.IsLocal ||
                                                            ( LocalClient.Client.mods.Teleport.IsReadToTeleport() ==
                                                              false ) ) ) ||
                                                        LocalClient.Client.IsDead == false ||
                                                        ( LocalClient.Client.locMan != null &&
                                                          LocalClient.Client.locMan.IsLocked == false ) ) ) )
        {
            this.ClosePanel();
        }
    }
}
