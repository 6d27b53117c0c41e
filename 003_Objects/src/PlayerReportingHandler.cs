using System.Collections;
using System.Collections.Generic;
using Photon.Pun;
using Photon.Realtime;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class PlayerReportingHandler : MonoBehaviour {
    [Header("Reporting Panel")]
    [SerializeField] GameObject blockPanel;
    [SerializeField] Assets.Scripts.Objects.UI.BlockOptionToggle[] blockOptionToggles;
    [SerializeField] TMP_InputField blockNote;
    [SerializeField] ModularUIButtonHandler blockConfirmModularButton;
    [SerializeField] Button blockConfirmButton;

    [Header("Loading Panel")]
    [SerializeField] GameObject loadingPanel;

    public const int MIN_NOTE_LENGTH = 5;
    public const int MAX_NOTE_LENGTH = 100;

    string cachedUID;
    string cachedNickname;
    string cachedFriendID;
    bool isSubmittingBlockInfo;

    public void OpenPanel(string uid, string nickname, string friendID, GameObject lastObject) {
        if(GameObject.Find("ReportingPanel(Clone)") == null) {
            return;
        }

        if(cachedUID != null) {
            return;
        }

        if(lastObject.GetComponent<Selectable>()) {
            GameObject.Find("GamepadHelpers").GetComponent<GamepadEventRefoccuser>().TakeLastSelectable(lastObject.GetComponent<Selectable>());
        }

        cachedUID = uid;
        cachedNickname = nickname;
        cachedFriendID = friendID;

        GetComponent<TweenHandler>().SetActive(true);
        transform.parent.localPosition = new Vector3(-3000, 0, 0);
    }

    public void ClosePanel() {
        if(!isSubmittingBlockInfo) {
            GetComponent<TweenHandler>().SetClose();
        }

        cachedUID = null;
        cachedNickname = null;
        cachedFriendID = null;
    }

    public void Update() {
        if(transform.parent.localPosition.x == -3000 && !IsOpen()) {
            ClosePanel();
        }
    }

    public bool IsOpen() {
        return GetComponent<TweenHandler>().GetActive();
    }

    // Reporting Panel
    public void SetBlockPanel(bool enable) {
        if(enable == blockPanel.activeInHierarchy) {
            return;
        }

        if(enable) {
            // Set Block Panel Active
            blockPanel.SetActive(enable);

            // Clear Any Toggles
            foreach (Assets.Scripts.Objects.UI.BlockOptionToggle toggle in blockOptionToggles) {
                toggle.SetToggled(false);
            }

            blockNote.SetTextWithoutNotify("");

            SetBlockConfirmationButton(false);

            switch (UniversalInputHelpers.GetInputDevice()) {
                case InputDevice.KeyboardMouse:
                    blockOptionToggles[0].GetComponent<Button>().Select();
                    break;
                case InputDevice.Gamepad:
                    blockOptionToggles[0].GetComponent<Button>().Select();
                    break;
            }
        } else {
            blockPanel.SetActive(enable);
        }
    }

    public void CheckBlockSubmission() {
        // Get References
        Assets.Scripts.Objects.UI.BlockOptionToggle toggleBlock = blockOptionToggles[0].GetComponent<Assets.Scripts.Objects.UI.BlockOptionToggle>();
        Assets.Scripts.Objects.UI.BlockOptionToggle toggleReport = blockOptionToggles[1].GetComponent<Assets.Scripts.Objects.UI.BlockOptionToggle>();
        Assets.Scripts.Objects.UI.BlockOptionToggle toggleBoth = blockOptionToggles[2].GetComponent<Assets.Scripts.Objects.UI.BlockOptionToggle>();

        if(blockNote.text.Length > MAX_NOTE_LENGTH) {
            blockNote.text = blockNote.text.Substring(0, MAX_NOTE_LENGTH);
        }

        if(!toggleBlock.isToggled && !toggleReport.isToggled && !toggleBoth.isToggled) {
            SetBlockConfirmationButton(false);
            return;
        }

        if(blockNote.text.Length < MIN_NOTE_LENGTH || blockNote.text.Length > MAX_NOTE_LENGTH) {
            SetBlockConfirmationButton(false);
            return;
        }

        SetBlockConfirmationButton(true);
    }

    void SetBlockConfirmationButton(bool enable) {
        if(enable) {
            blockConfirmModularButton.SetButtonInteractable(true);
            blockConfirmButton.interactable = true;
        } else {
            blockConfirmModularButton.SetButtonInteractable(false);
            blockConfirmButton.interactable = false;
        }
    }

    public void SubmitBlockPanel() {
        #if UNITY_SERVER
            return;
        #endif

        // Check If Server Runnning
        _MasterHandler masterHandler = _MasterHandler.GetMasterHandler();

        if(masterHandler.GetServerConnection().IsServerOnline()) {
            MasterNetworkHandler masterNetwork = masterHandler.GetMasterNetworkHandler();

            // Get References
            Assets.Scripts.Objects.UI.BlockOptionToggle toggleBlock = blockOptionToggles[0].GetComponent<Assets.Scripts.Objects.UI.BlockOptionToggle>();
            Assets.Scripts.Objects.UI.BlockOptionToggle toggleReport = blockOptionToggles[1].GetComponent<Assets.Scripts.Objects.UI.BlockOptionToggle>();
            Assets.Scripts.Objects.UI.BlockOptionToggle toggleBoth = blockOptionToggles[2].GetComponent<Assets.Scripts.Objects.UI.BlockOptionToggle>();

            // Get Actual Block Information
            string uid = cachedUID;
            string nickname = cachedNickname;
            string note = blockNote.text;
            string friendId = cachedFriendID;
            bool block = toggleBlock.isToggled || toggleBoth.isToggled;
            bool report = toggleReport.isToggled || toggleBoth.isToggled;

            StartCoroutine(C_SubmitBlockPanel(uid, nickname, note, friendId, block, report));
            masterNetwork.SendBlockPacket(uid, nickname, note, friendId, block, report);

            return;
        }

        SubmitBlockPanelSuccess("", false, false);
    }

    IEnumerator C_SubmitBlockPanel(string uid, string nickname, string note, string friendId, bool block, bool report) {
        isSubmittingBlockInfo = true;

        GetComponent<TweenHandler>().SetClose();
        SetLoadingPanelActive(true);

        yield return new WaitForSeconds(1f);
        GetComponent<TweenHandler>().SetActive(true);
        SetLoadingPanelActive(false);

        yield return new WaitForSeconds(1);
        isSubmittingBlockInfo = false;

        ClosePanel();
    }

    void SubmitBlockPanelSuccess(string uid, bool block, bool report) {
        if(block) {
            foreach (MasterPlayerEntityHandler entHandler in LobbyTeamHandler.GetAllLobbyPlayers()) {
                if(entHandler.GetPlayerID() == uid) {
                    GameObject.Find("NetworkedUserSettingsHandler").GetComponent<NetworkedUserSettingsHandler>().AddBlockedUser(entHandler.GetPlayerID());
                }
            }
        }
    }

    void SubmitBlockPanelFailed(string error) {
        MonoBehaviour.Destroy(GameObject.Find("AuthenticationHandler(Clone)"));
        MonoBehaviour.Destroy(GameObject.Find("HTTPHandler(Clone)"));
        MonoBehaviour.Destroy(GameObject.Find("PartyHandler(Clone)"));

        ConnectionHandler.KickLocalClientToLobby(error);
    }

    void UnreadyPlayer() {
        LobbyTeamHandler.PlayerEntityHandler player = LobbyTeamHandler.GetLocalPlayerObject();
        
        if(player == null) {
            return;
        }

        player.ModifyPlayerEntity_SendReady(false);
    }

    void SetLoadingPanelActive(bool enable) {
        loadingPanel.SetActive(enable);
    }
}
