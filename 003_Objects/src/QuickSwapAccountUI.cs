/*
 * Drives a three-slot account switcher dropdown backed by encrypted per-slot save files.
 * ShowAvailableAccounts decrypts each slot file into a SaveObject_ACv3, fills or hides the
 * matching AccountTemplate row, and then lets OnToggleDropDown match row visibility to
 * contentCanvas alpha, which serves as the shared open or closed state. Clicking a row icon asks
 * for confirmation, deletes that slot's files and refreshes the list. OnSwitchAccount signs out
 * the current login and clears local files; for slot 0 it then resets progress to a fresh state,
 * and for other slots it starts a Firebase callable sign-in whose failure path shows dialogs and
 * reloads a scene.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using Data;
using Firebase.Auth;
using Managers;
using Newtonsoft.Json;
using Objects;
using Photon.Pun;
using Photon.Realtime;
using Steamworks;
using TMPro;
using UI.Menu_Panel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using File = System.IO.File;

#endregion

public class QuickSwapAccountUI : MonoBehaviour {
    #region Structure

    /// <summary>
    /// One row per slot, with index i paired with AccountInfoPaths[i]; the loops here read entries
    /// 0 to 2, so the list needs at least three.
    /// </summary>
    [SerializeField] List<AccountTemplate> pool;
    [SerializeField] private Button button;
    /// <summary>
    /// Shown for the currently signed-in slot and for any unrecognised login type.
    /// </summary>
    [SerializeField] private Sprite checkMark;
    [SerializeField] private Sprite remove;

    /// <summary>
    /// Its alpha doubles as the dropdown's open flag: OnToggleDropDown shows rows only when it is
    /// exactly 1, and CloseDropDown sets it to 0.
    /// </summary>
    [SerializeField] private CanvasGroup contentCanvas;
    [SerializeField] private Transform contentParent;

    /// <summary>
    /// Handle returned by StartCoroutine in OnSwitchAccount, kept so StopSignInCoroutine can stop a
    /// running sign-in.
    /// </summary>
    private Coroutine signinCoroutine;

    /// <summary>
    /// Serializable so Unity can store the row references in the pool list from the inspector; as a
    /// struct, a copy such as pool[index] shares the same component references but has its own
    /// field values.
    /// </summary>
    [Serializable]
    public struct AccountTemplate {
        /// <summary>
        /// Owning switcher, called back by the click handlers to close, refresh or toggle the
        /// dropdown.
        /// </summary>
        public QuickSwapAccountUI master;
        public TextMeshProUGUI name;
        public EventTrigger nameButton;
        public Image icon;
        public EventTrigger iconButton;
        /// <summary>
        /// Slot number used to pick the save file path when the icon is clicked.
        /// </summary>
        public int index;

        public AccountTemplate(QuickSwapAccountUI _master, TextMeshProUGUI _name, EventTrigger _nameButton, Image _icon,
            EventTrigger _iconButton, int _index) {
            master = _master;
            name = _name;
            nameButton = _nameButton;
            icon = _icon;
            iconButton = _iconButton;
            index = _index;
        }

        /// <summary>
        /// Shows the row and wires exactly one click handler: with _isDeletionIcon the name click
        /// closes the dropdown, otherwise the icon click starts removal. A CanvasGroup is added to
        /// the name or icon object if it lacks one, since visibility here is set through
        /// CanvasGroup alpha and raycast flags.
        /// </summary>
        public void Display(string _name, Sprite _infoSprite, bool _isDeletionIcon) {
            var cg = name.GetComponent<CanvasGroup>();
            if (cg == null)
                cg = name.gameObject.AddComponent<CanvasGroup>();

            cg.interactable = true;
            cg.alpha = 1.0f;
            cg.blocksRaycasts = true;

            name.text = _name;

            cg = icon.GetComponent<CanvasGroup>();
            if (cg == null)
                cg = icon.gameObject.AddComponent<CanvasGroup>();

            cg.interactable = true;
            cg.alpha = 1.0f;
            cg.blocksRaycasts = true;

            icon.sprite = _infoSprite;
            // Resizes the icon's RectTransform to the new sprite's native size, so each login logo
            // keeps its own dimensions.
            icon.SetNativeSize();

            if (_isDeletionIcon) {
                // Assigning a fresh list drops every earlier entry, so repeated Display calls do
                // not stack listeners; the trigger list of the other button is left as it was.
                nameButton.triggers.Clear();
                nameButton.triggers = new List<EventTrigger.Entry>();
                nameButton.triggers.Add(new EventTrigger.Entry());
                nameButton.triggers[0].eventID = EventTriggerType.PointerClick;
                nameButton.triggers[0].callback.AddListener(OnClickName);
            }
            else {
                iconButton.triggers.Clear();
                iconButton.triggers = new List<EventTrigger.Entry>();
                iconButton.triggers.Add(new EventTrigger.Entry());
                iconButton.triggers[0].eventID = EventTriggerType.PointerClick;
                iconButton.triggers[0].callback.AddListener(OnClickIcon);
            }
        }

        /// <summary>
        /// Makes both parts invisible and click-through by zeroing alpha and raycast blocking, and
        /// clears text and sprite; the click triggers stay wired.
        /// </summary>
        public void Hide() {
            var cg = name.GetComponent<CanvasGroup>();
            if (cg == null)
                cg = name.gameObject.AddComponent<CanvasGroup>();

            cg.interactable = false;
            cg.alpha = 0.0f;
            cg.blocksRaycasts = false;
            name.text = string.Empty;

            cg = icon.GetComponent<CanvasGroup>();
            if (cg == null)
                cg = icon.gameObject.AddComponent<CanvasGroup>();

            cg.interactable = false;
            cg.alpha = 0.0f;
            cg.blocksRaycasts = false;

            icon.sprite = null;
        }

        /// <summary>
        /// Wired only in deletion-icon mode; it just closes the dropdown.
        /// </summary>
        private void OnClickName(BaseEventData a) {
            master.CloseDropDown();
        }

        /// <summary>
        /// Reads the slot save once to build the prompt label, then opens an OK/Cancel dialog whose
        /// OK action reads the file again and deletes files; a missing slot file makes ReadAllBytes
        /// throw before any dialog appears.
        /// </summary>
        private void OnClickIcon(BaseEventData a) {
            // Copied into locals because a lambda inside a struct instance method cannot capture
            // this, so the OK action uses these instead of master and index.
            var owner = master;
            var slot = index;
            var infoBytes = File.ReadAllBytes(GGDManager.SavConstants.AccountInfoPaths[index]);
            var infoJson = JSON.ParseString(GameServices.Encryptor.Decrypt(infoBytes));
            Debug.Log("infoJson</b>:<color=#00ff00ff> " + Utilities.Utilities.FormatJson(infoJson) + "</color>");
            var saveData = JsonConvert.DeserializeObject<SaveObject_ACv3>(infoJson.ToString());

            PopupDialog.Pop(Objects.PopupDialog.TYPE.OkCancel)
                .SetTitle("Confirm")
                .SetLabel("Remove " + (saveData.userinfo.name + ", " + index + ".json). Proceed?"))
                .SetOkAction(popupDialog => {
                    // Rereads the file at confirmation time, so removal acts on what the slot
                    // holds then rather than on the data shown in the label.
                    var infoBytes = File.ReadAllBytes(GGDManager.SavConstants.AccountInfoPaths[slot]);
                    var infoJson = JSON.ParseString(GameServices.Encryptor.Decrypt(infoBytes));
                    var saveData = JsonConvert.DeserializeObject<SaveObject_ACv3>(infoJson.ToString());
                    var isDemoUser = saveData.userinfo.isDemo;
                    // Demo slots lose the slot file plus the cached account, file and player info
                    // whose paths are computed from pid, accountId and slot.
                    if (isDemoUser) {
                        File.Delete(GGDManager.SavConstants.AccountInfoPaths[slot]);
                        File.Delete(
                            DataManager.ComputePathForCachedAccountInfo(
                                saveData.userinfo.pid));
                        File.Delete(DataManager.ComputePathForCachedFileInfo(
                            saveData.userinfo.accountId, slot));
                        File.Delete(DataManager.ComputePathForCachedPlayerInfo(
                            saveData.userinfo.accountId, slot));

                        // RefreshAvailableAccounts rebuilds the rows from the remaining files
                        // before the dialog is dismissed.
                        owner.RefreshAvailableAccounts();
                        owner.OnToggleDropDown();
                        popupDialog.Dismiss();
                    }
                    else {
                        // Non-demo removal branches on the slot's login type, and only the
                        // Steam case deletes files.
                        var accountType = int.Parse(saveData.userinfo.loginType.ToString());
                        switch (accountType) {
                            case (int)LOGIN_TYPE.FACEBOOK: {
                                break;
                            }

                            case (int)LOGIN_TYPE.FIREBASE: {
                                break;
                            }

                            case (int)LOGIN_TYPE.APPLE: {
                                break;
                            }

                            case (int)LOGIN_TYPE.GOOGLE: {
                                break;
                            }

                            case (int)LOGIN_TYPE.STEAM: {
                                File.Delete(GGDManager.SavConstants.AccountInfoPaths[slot]);
                                // Steam slots also lose the __Index{slot}.json file under the
                                // Unity save path and its .meta companion; for slot 2 that is
                                // __Index2.json and __Index2.json.meta.
                                File.Delete(GGDManager.SavConstants.UnitySaveDataPath + "__Index" + slot + ".json");
                                File.Delete(GGDManager.SavConstants.UnitySaveDataPath + "__Index" + slot +
                                            ".json.meta");
                                break;
                            }

                            case (int)LOGIN_TYPE.DISCORD: {
                                break;
                            }
                        }

                        owner.RefreshAvailableAccounts();
                        owner.OnToggleDropDown();
                        popupDialog.Dismiss();
                    }
                })
                .SetDismissOnMainThread(true)
                .Name("1GGDRetire1");
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Applies the open state, read from contentCanvas alpha, to the icon and name of all three
    /// rows: alpha exactly 1 makes them visible, interactable and clickable, and any other value
    /// hides them. It runs for every slot whether or not a save file exists, and never changes
    /// contentCanvas itself.
    /// </summary>
    public void OnToggleDropDown() {
        for (var i = 0; i < 3; i++) {
            var cg = pool[i].icon.GetComponent<CanvasGroup>();
            if (cg == null)
                cg = pool[i].icon.gameObject.AddComponent<CanvasGroup>();

            cg.interactable = contentCanvas.alpha == 1.0f;
            cg.alpha = cg.interactable ? 1.0f : 0.0f;
            cg.blocksRaycasts = cg.interactable;

            cg = pool[i].name.GetComponent<CanvasGroup>();
            if (cg == null)
                cg = pool[i].name.gameObject.AddComponent<CanvasGroup>();

            cg.interactable = contentCanvas.alpha == 1.0f;
            cg.alpha = cg.interactable ? 1.0f : 0.0f;
            cg.blocksRaycasts = cg.interactable;
        }

        // When open, the content layout is forced to rebuild immediately, three times in a row,
        // instead of waiting for the next layout pass.
        if (contentCanvas.alpha == 1.0f) {
            LayoutRebuilder.ForceRebuildLayoutImmediate(contentParent.GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(contentParent.GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(contentParent.GetComponent<RectTransform>());
        }
    }

    /// <summary>
    /// Switches to slot _choice. Slot 0 signs out, wipes local files, clears Photon properties and
    /// resets the level IDs, leaving no signed-in user; any other slot must hold a non-demo save
    /// and goes on to SignInCoroutine after the same sign-out and wipe. ReadSlotSave in the first
    /// check runs only after the null and File.Exists tests pass, because &amp;&amp;
    /// short-circuits.
    /// </summary>
    public void OnSwitchAccount(int _choice) {
        // If the chosen slot already matches the signed-in PID and ACCOUNT_ID, only the list is
        // re-synced.
        if (UserInfoJsonHolder.USER_INFO != null &&
            File.Exists(GGDManager.SavConstants.AccountInfoPaths[_choice]) &&
            UserInfoJsonHolder.USER_INFO["PID"].ToString() == ReadSlotSave(_choice).userinfo.pid &&
            UserInfoJsonHolder.USER_INFO["ACCOUNT_ID"].ToString() ==
            ReadSlotSave(_choice).userinfo.accountId) {
            // Nothing is signed out or deleted in this case; the rows only get their visibility
            // re-synced.
            OnToggleDropDown();
            return;
        }

        if (_choice == 0) {
            // Indexing USER_INFO here requires the holder to be loaded whenever the user-info file
            // exists; FIREBASE and GUEST sign out of Firebase Auth, while both Steam types only
            // pump SteamAPI callbacks.
            if (File.Exists(UserInfoPath.USER_INFO)) {
                var currentType = int.Parse(UserInfoJsonHolder.USER_INFO["ACCOUNT_TYPE"].ToString());
                switch (currentType) {
                    case (int)LOGIN_TYPE.FIREBASE:
                        GameServices.FirebaseAuthNoonan().SignOut();
                        break;

                    case (int)LOGIN_TYPE.OLD_BETA_STEAM:
                        SteamAPI.RunCallbacks();
                        break;

                    case (int)LOGIN_TYPE.STEAM:
                        SteamAPI.RunCallbacks();
                        break;

                    case (int)LOGIN_TYPE.GUEST:
                        GameServices.FirebaseAuthNoonan().SignOut();
                        break;
                }
            }

            // Local files are erased before the Photon properties and global IDs are reset.
            GameServices.RemoveItemsFromFile(null, ERASER_OPTS.FILES);

            if (PhotonNetwork.IsConnected) {
                // These values overwrite the local player's progress properties, and
                // SetCustomProperties pushes the whole table before the disconnect.
                PhotonNetwork.LocalPlayer.CustomProperties["levelProgress"] = "-1:-2";
                PhotonNetwork.LocalPlayer.CustomProperties["playerLevel"] = "-1";
                PhotonNetwork.LocalPlayer.CustomProperties["playerDifficulty"] = (int)GGD_PLATFORM_DIFFICULTY.NORMAL;
                PhotonNetwork.LocalPlayer.CustomProperties["playerAI"] = "-1";

                PhotonNetwork.LocalPlayer.SetCustomProperties(PhotonNetwork.LocalPlayer.CustomProperties);
                // The chained assignment clears both the Photon nickname and the saved nickname.
                PhotonNetwork.LocalPlayer.NickName = GGDManager.SavConstants.Nickname = "";
                PhotonNetwork.Disconnect();
            }

            // Level, point and selection IDs go back to level 1 and point 1-1, and the new
            // character ID to -1.
            Global.Global.SetLevelID("1");
            Global.Global.SetLevelLastPointId("1-1");
            Global.Global.SetCharacterLastPointId("1-1");
            Global.Global.SetNewCharacterId("-1");
            Global.Global.SetLastLevelInfoSelected("1");
            GameServices.ResetOffenses();

            OnToggleDropDown();

            // From here on, ShowAvailableAccounts marks no slot as current, since its check
            // requires USER_INFO.
            UserInfoJsonHolder.USER_INFO = null;
            UserInfoJsonHolder.REFRESH = false;
        }
        else {
            // The slot file must exist here; ReadAllBytes throws for a missing one.
            var infoBytes = File.ReadAllBytes(GGDManager.SavConstants.AccountInfoPaths[_choice]);
            var infoJson = JSON.ParseString(GameServices.Encryptor.Decrypt(infoBytes));
            var saveData = JsonConvert.DeserializeObject<SaveObject_ACv3>(infoJson.ToString());
            var isDemo = saveData.userinfo.isDemo;

            // Demo saves are refused before anything is signed out or deleted.
            if (isDemo) {
                PopupDialog.Pop(Objects.PopupDialog.TYPE.Warning)
                    .SetTitle("Warning")
                    .SetLabel("Switching to demo account not allowed.");
                return;
            }

            if (File.Exists(UserInfoPath.USER_INFO)) {
                var currentType = int.Parse(UserInfoJsonHolder.USER_INFO["ACCOUNT_TYPE"].ToString());
                switch (currentType) {
                    case (int)LOGIN_TYPE.FIREBASE:
                        GameServices.FirebaseAuthNoonan().SignOut();
                        break;

                    case (int)LOGIN_TYPE.OLD_BETA_STEAM:
                        SteamAPI.RunCallbacks();
                        break;

                    case (int)LOGIN_TYPE.STEAM:
                        SteamAPI.RunCallbacks();
                        break;

                    case (int)LOGIN_TYPE.GUEST:
                        GameServices.FirebaseAuthNoonan().SignOut();
                        break;
                }
            }

            // Unlike slot 0, Photon properties are not cleared; the session is only disconnected,
            // and then local files are erased.
            if (PhotonNetwork.IsConnected)
                PhotonNetwork.Disconnect();

            GameServices.RemoveItemsFromFile(null, ERASER_OPTS.FILES);

            // The handle is stored so StopSignInCoroutine can cancel this attempt.
            signinCoroutine = StartCoroutine(SignInCoroutine());
        }
    }

    /// <summary>
    /// Hides and disables the whole dropdown through contentCanvas; the rows keep their own
    /// CanvasGroup state until OnToggleDropDown runs.
    /// </summary>
    public void CloseDropDown() {
        contentCanvas.alpha = 0.0f;
        contentCanvas.interactable = false;
        contentCanvas.blocksRaycasts = false;
    }

    public void RefreshAvailableAccounts() {
        ShowAvailableAccounts();
    }

    /// <summary>
    /// Decrypts a slot's save file, parses it as JSON and deserializes it; throws if the file is
    /// absent.
    /// </summary>
    private static SaveObject_ACv3 ReadSlotSave(int _slot) {
        var infoBytes = File.ReadAllBytes(GGDManager.SavConstants.AccountInfoPaths[_slot]);
        var infoJson = JSON.ParseString(GameServices.Encryptor.Decrypt(infoBytes));
        return JsonConvert.DeserializeObject<SaveObject_ACv3>(infoJson.ToString());
    }

    /// <summary>
    /// Makes two passes over the three slots: the first fills or hides each row from its save file,
    /// and the second renames filled rows. Then the dropdown is made interactable and
    /// OnToggleDropDown syncs the rows to the current alpha.
    /// </summary>
    private void ShowAvailableAccounts() {
        int index;

        var savedAccounts = new string[3];
        for (index = 0; index < 3; index++) {
            // check if saved account
            if (File.Exists(GGDManager.SavConstants.AccountInfoPaths[index])) {
                var infoBytes = File.ReadAllBytes(GGDManager.SavConstants.AccountInfoPaths[index]);
                var infoJson = JSON.ParseString(GameServices.Encryptor.Decrypt(infoBytes));
                var saveData = JsonConvert.DeserializeObject<SaveObject_ACv3>(infoJson.ToString());

                var loginType = saveData.userinfo.loginType;
                Debug.Log("the login type asdostrogga21 = " + loginType);
                var playerLevel = saveData.userinfo.level;
                var playerName = saveData.userinfo.name;
                var masterData = GGDManager.Instance.GetLevelInfo("1");
                // maxLevel is the part before the first hyphen of what ExtractMedianFromStageId
                // returns for level 1's MaxLevel; for a value of 12-4 it is 12.
                var maxLevel = Utilities.Utilities.ExtractMedianFromStageId(masterData.MaxLevel).Split('-')[0];
                var accountType = string.Empty;
                var infoSprite = @remove;
                // isDeletionIcon stays false on every path here, so Display wires the icon click,
                // which starts removal.
                var isDeletionIcon = false;

                // Demo saves get the demo logo and keep an empty account-type line in the label.
                if (saveData.userinfo.isDemo) {
                    var demoSprite = Resources.Load<Sprite>("Images/demologo_");
                    infoSprite = demoSprite;
                }
                else {
                    switch (loginType) {
                        case (int)LOGIN_TYPE.GUEST:
                            accountType = "Guest";
                            var guestSprite = Resources.Load<Sprite>("Images/transparency_");
                            infoSprite = guestSprite;
                            break;

                        case (int)LOGIN_TYPE.FACEBOOK:
                            accountType = "Facebook";
                            var fbSprite = Resources.Load<Sprite>("Images/facebook_");
                            infoSprite = fbSprite;
                            break;

                        case (int)LOGIN_TYPE.FIREBASE:
                            accountType = "Firebase";
                            var firebaseSprite = Resources.Load<Sprite>("Images/firebaselogo_");
                            infoSprite = firebaseSprite;
                            break;

                        case (int)LOGIN_TYPE.APPLE:
                            accountType = "Apple";
                            var appleSprite = Resources.Load<Sprite>("Images/applelogo_");
                            infoSprite = appleSprite;
                            break;

                        case (int)LOGIN_TYPE.GOOGLE:
                            accountType = "Google";
                            var googleSprite = Resources.Load<Sprite>("Images/googlelogo_");
                            infoSprite = googleSprite;
                            break;

                        case (int)LOGIN_TYPE.STEAM:
                            accountType = "Steam";
                            var steamSprite = Resources.Load<Sprite>("Images/steamlogo_");
                            infoSprite = steamSprite;
                            break;

                        case (int)LOGIN_TYPE.DISCORD:
                            accountType = "Discord";
                            var discordSprite = Resources.Load<Sprite>("Images/discordlogo_");
                            infoSprite = discordSprite;
                            break;

                        // Any unrecognised login type shows the check mark sprite with a fixed
                        // type label.
                        default:
                            accountType = "JP1FOREVER";
                            infoSprite = checkMark;
                            break;
                    }
                }

                // The label has three lines, name, account type and Lv level/max; for example,
                // level 7 with max 12 gives Lv 7/12.
                savedAccounts[index] = playerName + "\n" + accountType + "\nLv " + playerLevel + "/" + maxLevel;
                // The slot counts as current when USER_INFO has a non-empty ACCOUNT_ID and both
                // PID and the login type, compared as a string, match; only the sprite changes,
                // not the label.
                if (UserInfoJsonHolder.USER_INFO != null &&
                    !string.IsNullOrEmpty(UserInfoJsonHolder.USER_INFO["ACCOUNT_ID"]))
                    if (saveData.userinfo.pid ==
                        UserInfoJsonHolder.USER_INFO["PID"] &&
                        saveData.userinfo.loginType.ToString() ==
                        UserInfoJsonHolder.USER_INFO["ACCOUNT_TYPE"]) {
                        // This is the current account
                        infoSprite = checkMark;
                        isDeletionIcon = false;
                    }

                // pool[index] is a struct copy, but Display acts through the shared component
                // references, so the change reaches the real row.
                pool[index].Display(savedAccounts[index], infoSprite, isDeletionIcon);
            }
            else {
                // Slots without a save file are hidden.
                pool[index].Hide();
            }
        }

        // Alpha is left unchanged, so whether the rows show still depends on OnToggleDropDown
        // below.
        contentCanvas.interactable = true;
        contentCanvas.blocksRaycasts = true;

        // The second pass rereads each existing file and skips empty slots.
        for (index = 0; index < 3; index++) {
            if (!File.Exists(GGDManager.SavConstants.AccountInfoPaths[index]))
                continue;

            // A struct copy, but master.name points at the same TextMeshPro component, so setting
            // text here changes the visible row.
            var master = pool[index];
            var infoBytes = File.ReadAllBytes(GGDManager.SavConstants.AccountInfoPaths[index]);
            var infoJson = JSON.ParseString(GameServices.Encryptor.Decrypt(infoBytes));
            var saveData = JsonConvert.DeserializeObject<SaveObject_ACv3>(infoJson.ToString());

            // When the individual_save entry under this key equals 0, the slot gets a fixed name
            // by slot, Save O, Save A or Save B, replacing the first-pass label; otherwise that
            // label is wrapped in a size tag at half the font size, for example fontSize 36 gives
            // <size=18>.
            if (saveData.individual_save.ContainsKey("sdine07iodfvnxmgfdjio") &&
                saveData.individual_save["sdine07iodfvnxmgfdjio"].ToString() == "0")
                switch (index) {
                    case 0:
                        master.name.text = "Save O";
                        break;

                    case 1:
                        master.name.text = "Save A";
                        break;

                    case 2:
                        master.name.text = "Save B";
                        break;
                }
            else
                master.name.text = $"<size={master.name.fontSize / 2}>{master.name.text}</size>";
        }

        OnToggleDropDown();
    }

    /// <summary>
    /// Stops the sign-in started by OnSwitchAccount if one was ever started; the stored handle is
    /// left set.
    /// </summary>
    private void StopSignInCoroutine() {
        if (signinCoroutine == null) return;
        StopCoroutine(signinCoroutine);
    }

    /// <summary>
    /// Calls the AccountSignin Firebase callable and checks once a frame until the task completes,
    /// then either logs in through GGDAPI or routes to OnSignInFailed.
    /// </summary>
    private IEnumerator SignInCoroutine() {
        var ggdr = GameServices.FirebaseFunctionsGGDRRolePlay();
        var task = ggdr.GetHttpsCallable("AccountSignin").CallAsync(new Dictionary<string, object> {
            { "id_token", null }
        });

        yield return new WaitUntil(() => task.IsCompleted);

        // Faulted and cancelled calls both report a RequestError with no fields set.
        if (task.IsFaulted || task.IsCanceled) {
            OnSignInFailed(new RequestError());
        }
        else {
            var taskResult = task.Result;
            // A completed call increments the skip request's game-services counter by one before
            // the response is read.
            GameServices.GetSkipRequest()
                .SetGameServicesCount(GameServices.GetSkipRequest().GetGameServicesCount() + 1);
            // The untyped callable Data is converted through a JToken into
            // UserExistBackendResponse.
            var response = new RequestResponse<UserExistBackendResponse>(Newtonsoft.Json.Linq.JToken.FromObject(taskResult.Data).ToObject<UserExistBackendResponse>());

            if (response.isSuccess) {
                // Waits frame by frame until GameServices has an instance before hiding the splash
                // screen and logging in.
                while (GameServices.Instance == null)
                    yield return null;

                GameServices.HideSplashScreen();
                // The failure callback given to FirebaseUIDLogIn discards its argument and reports
                // an empty RequestError.
                GGDAPI.Instance.FirebaseUIDLogIn(response, _ => OnSignInFailed(new RequestError()),
                    AccountState.PostLoginGGDR, 0);
            }
            else {
                // An unsuccessful response passes on its error code, with the HTTP request result
                // as the detail.
                OnSignInFailed(new RequestError {
                    ErrorCode = response.errorCode,
                    ExceptionDetail = "Status: " + response.GetCustomHttpRequest().result
                });
            }
        }
    }

    /// <summary>
    /// Hides the splash screen and, only for Firebase, Facebook, Apple and Google accounts, runs
    /// FirebaseOnErrorUnavailableName and may show a Login Failure dialog; other account types get
    /// no dialog. USER_INFO must hold ACCOUNT_ID and ACCOUNT_TYPE.
    /// </summary>
    private void OnSignInFailed(RequestError exception) {
        GameServices.HideSplashScreen();

        var accountId = UserInfoJsonHolder.USER_INFO["ACCOUNT_ID"].ToString();

        switch (int.Parse(UserInfoJsonHolder.USER_INFO["ACCOUNT_TYPE"].ToString())) {
            case (int)LOGIN_TYPE.FIREBASE:
            case (int)LOGIN_TYPE.FACEBOOK:
            case (int)LOGIN_TYPE.APPLE:
            case (int)LOGIN_TYPE.GOOGLE:
                GameServices.FirebaseOnErrorUnavailableName(accountId, exception2 => {
                    // An ErrorCode of 0 from that check ends here with no dialog.
                    if (exception2.ErrorCode == 0) return;

                    PopupDialog.Pop()
                        .SetTitle("Login Failure")
                        .SetLabel("")
                        .SetOkAction(popupDialog => {
                            popupDialog.Dismiss();

                            // After dismissal at most one follow-up warning appears, for
                            // suspension, ban or a generic server error; offline errors get none,
                            // and the cleanup below runs in every case.
                            if (exception.ErrorCode == (int)RESTRICTION_TYPE.SUSPENDED) {
                                // The suspension detail is split on the pipe: detail 3|X reads 3
                                // day(s) at X.
                                var time = exception.ExceptionDetail.Split('|');
                                PopupDialog.Pop().SetTitle("Warning").SetLabel("You are temporarily suspended for " +
                                    time[0] + " day(s) at\n" + time[1] + ".");
                            }
                            else if (exception.ErrorCode == (int)RESTRICTION_TYPE.BANNED) {
                                PopupDialog.Pop().SetTitle("Warning").SetLabel("You have been banned.");
                            }
                            else if (exception.ErrorCode != (int)AUTH_ERRORS.YOU_OFFLINE) {
                                var error = "";
                                error += "An error occured when attempting to login. There might be something wrong with the servers.\n\nPlease try again in a few moments.";
                                PopupDialog.Pop().SetTitle("Warning").SetLabel(error);
                            }

                            // Removes the user-info file, signs out of Firebase, marks the ping
                            // type as never logged in and loads the TCL scene.
                            File.Delete(UserInfoPath.USER_INFO);
                            GameServices.FirebaseAuthNoonan().SignOut();
                            GameServices.GetNetworkSystem()
                                .SetDebugPingType(UTools.PingType.WAS_NEVER_LOGGED_IN);

                            Utilities.Utilities.LoadSceneAsynchronouslyMinusNEWSPLASH("TCL");
                        }).SetDismissOnMainThread(true).DontDestroyOnLoad().Name("LoginFailureDialogFb1");
                });

                break;
        }
    }

    /// <summary>
    /// Waits until the menu panel manager exists, then runs its FakeMainButtonRun.
    /// </summary>
    private IEnumerator OnSignInSuccess() {
        yield return new WaitUntil(() => MenuButtonPanelManager.Instance != null);

        MenuButtonPanelManager.Instance.FakeMainButtonRun();
    }

    #endregion
}
