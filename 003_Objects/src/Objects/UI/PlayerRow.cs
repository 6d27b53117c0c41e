/*
 * Runs one row of the in-room player list: it shows a player's name, cosmetics, speaking level and
 * per-player volume, and holds the report, host-transfer, mic-block and mute controls. Initialize
 * names the GameObject after the player's hashed id, and that name is later read back as the user
 * id. Slider changes flow through OnVolumeChanged into the name handler, the networked player and
 * a saved JSON map of volumes keyed by friendId. currentStatus holds the mic state: BlockMic
 * toggles it after an optional confirmation, and SetMicStatus redraws the buttons and indicators
 * to match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using ExitGames.Client.Photon;

using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;

using Managers.GameManagers;

using Newtonsoft.Json;

using Photon.Pun;
using Photon.Realtime;

using PhotonHashtable = ExitGames.Client.Photon.Hashtable;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

using Utilities;

namespace Objects.UI
{
    /// <summary>
    /// The row object with player information for the player list.
    /// </summary>
    public partial class PlayerRow : MonoBehaviour
    {
        #region Instance

        /****Player stuff****/
        #region Player information

        [HideInInspector] public string userId;
        /// <summary>
        /// Key under which this player's volume is saved in the VolumeData setting, and the value
        /// written to noMicGuard when this player's chat is blocked.
        /// </summary>
        [HideInInspector] public string friendId;

        /// <summary>
        /// Set by SetupButtons and flipped by BlockMic. OnVolumeChanged skips the name-handler
        /// update while it is Blocked.
        /// </summary>
        public MicStatus currentStatus;

        #endregion

        /****State****/
        #region State

        [Separator("State")]
        public bool isGrid;
        public bool isOptions;

        #endregion

        /****Player UI****/
        #region Player UI

        [Separator("Player UI")]
        public TextMeshProUGUI playerName;
        public TextMeshProUGUI levelText;

        #endregion

        /****Goose UI****/
        #region Goose UI

        [Separator("Goose UI")]
        public Image icon;
        public Image hat;
        public Image clothes;
        public Image eyes;

        #endregion

        /****Buttons****/
        #region Buttons

        [Separator("Buttons")]
        [Header("Shared")]
        public Button reportButton;
        public Button transferButton;
        public GameObject hostTransferIcon;

        public Button blockMicButton;
        public ModularUIButtonHandler blockMicModular;

        public Button kickButton;
        public GameObject adminButton;
        public Button muteButton; 

        public ModularUIButtonHandler muteMicModular;
        public Button unmuteButton;
        public ModularUIButtonHandler unmuteModular;

        public GameObject noMicIndicator;

        [Header("Grid")]
        public Button settingsButton;

        #endregion

        /****Volumes****/
        #region Volumes

        [Separator("Volumes")] 

        #region Speaking
        
        [Header("Speaking Volume")]
        public Image speakingBorder;
        public Color speakingDefaultBorderColor;
        public Gradient speakingVolumeGradient;

        #endregion

        #region Player

        [Header("Player Volume")]
        public Color volumeNormalColor;
        public Color volumeMutedColor;

        public Slider volume;
        
        public GameObject volumeSliderParent;
        public Image volumeFill;
        public TextMeshProUGUI volumeText;

        public GameObject micBlockedIndicator;

        /// <summary>
        /// Added to the fill width in Update once it exceeds volumeThreshold, and used as the blend
        /// factor for the speaking border colour.
        /// </summary>
        private float speed;
        /// <summary>
        /// Eased toward targetVolume every frame, so the indicator moves smoothly instead of
        /// jumping.
        /// </summary>
        private float currentVolume;
        private float targetVolume;

        private float volumeThreshold;

        #endregion

        #region Indicator

        [Header("Indicator Volume")]
        public Gradient volumeGradient;
        public Slider volumeIndicator;
        public Image volumeIndicatorFill;

        #endregion

        #endregion

        /****Gamepad****/
        #region Gamepad

        [Separator("Gamepad")] public GamepadNavHelper gamepadNavHelper;
        public GamepadSelector[] objectSelectables;
        public GamepadSelector[] localSelectables;

        #endregion

        #endregion

        #region Structs

         /// <summary>
         /// Normal allows blocking, Blocked marks a player whose chat this client has blocked, and
         /// Disabled (the local or a busy player) shows the no-mic indicator.
         /// </summary>
         public enum MicStatus
         {
             Normal,
             Blocked,
             Disabled
         }

        #endregion

        #region Unity Methods
        
        /// <summary>
        /// Start listening for volume changes.
        /// </summary>
        private void OnEnable()
        {
            // Paired with RemoveAllListeners in OnDisable, so enabling the row again doesn't add a
            // second listener. The float passed in is ignored because OnVolumeChanged reads
            // volume.value itself.
            volume.onValueChanged.AddListener(delegate(float value) { OnVolumeChanged(); });
        }

        /// <summary>
        /// Stop listening for volume changes.
        /// </summary>
        private void OnDisable()
        {
            // Covers a slider that is already destroyed or was never assigned when the row is
            // disabled.
            if (volume != null)
                volume.onValueChanged.RemoveAllListeners();
        }

        private void Update()
        {
            // Skips the frame while the slider is missing or hidden, so the steps below can use
            // volume without further checks.
            if (volume == null || !volume.gameObject.activeInHierarchy || volumeGradient == null) return;
            
            var fill = volume.fillRect;
            
            // Normalises the slider for gradient sampling, e.g. value 50 with maxValue 100 gives
            // 0.5.
            float value = volume.value / volume.maxValue;
            
            if (fill != null)
            {
                float volumeValue = FixContent.HalfPartVolume(volume.value);

                // The extra width is added only while speed is above volumeThreshold.
                if (speed > volumeThreshold) volumeValue += speed;

                // A slider whose minimum isn't 0 always shows an empty fill, overriding both steps
                // above.
                if (volume.minValue != 0)
                    volumeValue = 0;

                // Only the x scale carries the level; z is set to 0.
                fill.localScale = new Vector3(volumeValue, 1f, 0.0f);
            }

            // speed is the blend factor: 0 keeps the default border colour and 1 gives the
            // gradient colour at the normalised slider value.
            speakingBorder.color =
                Color.Lerp(speakingDefaultBorderColor, speakingVolumeGradient.Evaluate(value), speed);

            if (volumeIndicator)
            {
                // Closes a fraction of the remaining gap each frame, e.g. current 0, target 1 and
                // deltaTime 0.02 give t = 0.04 and a new current of 0.04.
                currentVolume = Mathf.Lerp(currentVolume, targetVolume, Time.deltaTime * 2f);
                volumeIndicatorFill.color = volumeGradient.Evaluate(currentVolume);
                // The indicator slider is inverted, so the 0.04 above shows as 0.96.
                volumeIndicator.value = 1f - currentVolume;
            }
        }

        #endregion

        #region Main Methods
        
        /// <summary>
        /// Setup the player row.
        /// </summary>
        /// <param name="player"></param>
        public void Initialize(PlayerController player)
        {
            // The GameObject name doubles as the user id. OnVolumeChanged reads it and
            // ShowAdminPanel looks the profile up by it, so it must be set before the slider is
            // touched below.
            name = player.userHashedId;

            SetupButtons(player);
            // -1 selects the default volume. If this changes the slider value, onValueChanged
            // fires OnVolumeChanged, provided OnEnable has already added the listener.
            SetVolumeSlider(-1f);
        }

        /// <summary>
        /// Setup each button for the player row.
        /// </summary>
        /// <param name="player"></param>
        private void SetupButtons(PlayerController player)
        {
            hostTransferIcon.SetActive(player.isHost);

            // The row belongs to the local player when the controller's hashed id equals the
            // Photon owner's UserId.
            var localPlayer = PhotonNetworkController.Instance.hashedId == player.owner.UserId;

            // Admin here means an AdminConsoleLevel setting of 4 or more; SetMicStatus and
            // MutePlayer repeat the same test.
            var isAdmin = LocalDataHandler.GetSettingAsInt(SettingsCalls.AdminConsoleLevel) >= 4;

            transferButton.gameObject.SetActive(player.canTransferHost);

            // Gamepad navigation is switched on here only in the local player's own row, and only
            // when host transfer is possible.
            if (localPlayer && player.canTransferHost)
            {
                if (gamepadNavHelper)
                {
                    gamepadNavHelper.enableNavigation = true;
                    localSelectables.ForEach(each => each.enableNavigation = true);
                }
            }

            reportButton.interactable = !localPlayer;
            // Visibility follows canTransferHost, but pressing the button needs admin rights or
            // room ownership.
            transferButton.interactable = isAdmin || LocalDataHandler.activeRoomHandler.roomData.isOwner;

            if (isGrid) settingsButton.gameObject.SetActive(true);

            currentStatus = MicStatus.Normal;

            // Busy and local players get Disabled. Others start as Normal and can be moved to
            // Blocked by the media flags below.
            if (player.busy || localPlayer)
            {
                currentStatus = MicStatus.Disabled;
                SetMicStatus(currentStatus, player);
            }
            else
            {
                if ((player.media & VoiceChatStatus.On) != 0)
                {
                    blockMicButton.interactable = true;
                    muteButton.interactable = !localPlayer;

                    if (isAdmin)
                    {
                        adminButton.SetActive(true);
                    }
                }

                // Checked after the On flag, so Blocked wins when both flags are set. SetMicStatus
                // then turns the block button back on for unblocking, and the mute button for
                // admins or a matching master value.
                if ((player.media & VoiceChatStatus.Blocked) != 0)
                {
                    blockMicButton.interactable = false;
                    muteButton.interactable = false;
                    unmuteButton.interactable = false;

                    currentStatus = MicStatus.Blocked;
                    SetMicStatus(currentStatus, player);
                }
            }
        }

        /// <summary>
        /// -1 is a sentinel for NetworkedPlayer.DefaultVolume; any other value, including 0, is
        /// applied as given.
        /// </summary>
        public void SetVolumeSlider(float value)
            => volume.value = (value != -1f) ? value : NetworkedPlayer.DefaultVolume;
        
        /// <summary>
        /// When the player row is changed, save the volume to memory.
        /// </summary>
        public void OnVolumeChanged()
        {
            // Relies on Initialize having named the GameObject after the player's hashed id.
            var userId = gameObject.name;

            // Rows for the local player, or named HearMk2, return before anything is updated or
            // saved.
            var localPlayer = userId == PhotonNetworkController.Instance.hashedId || userId == "HearMk2";

            if (localPlayer) return;

            // True when this row's player is the one already stored in noMicGuard.
            var micBlocked = userId == LocalDataHandler.noMicGuard;

            // While not Blocked, the volume goes to this user's name-handler reference, truncated
            // to int, e.g. 73.6 becomes 73.
            if (!currentStatus.Equals(MicStatus.Blocked))
            {
                if (!FlickeringNameHandler.Instance.Equals(null)
                    && FlickeringNameHandler.Instance.playerReferences.TryGetValue(userId, out var reference))
                {
                    reference.volume = (int)volume.value;
                    FlickeringNameHandler.Instance.UpdatePlayerReference(userId);
                }
            }
            else if (!micBlocked)
            {
                // In a Blocked row the guard is set to this row's name unless it already holds it,
                // and the name handler is not updated.
                LocalDataHandler.noMicGuard = gameObject.name;
            }

            // Whatever the mic status, the networked player's volume follows the slider whenever
            // the player's object is known.
            if (PhotonNetworkController.Instance && PhotonNetworkController.Instance.playerObjects.TryGetValue(userId, out var playerObject))
            {
                var controller = playerObject.GetComponent<PlayerController>();

                if (controller)
                    controller.networkedPlayer.networkedVolume = (int)volume.value;
            }

            // A GlobalVolume is created here so the saved dictionary never holds null for this
            // friend; it takes the slider's volume.
            if (RoomInfoObject.current.volume == null) RoomInfoObject.current.volume = new GlobalVolume((int)volume.value);
            else RoomInfoObject.current.volume.SetVolume((int)volume.value);
            // VolumeData holds a JSON object mapping friendId to GlobalVolume, and the whole map
            // is rewritten on every slider change.
            var userVolumeData = LocalDataHandler.GetSetting<string>(SettingsCalls.VolumeData);

            if (!string.IsNullOrEmpty(userVolumeData))
            {
                var userVolumeDictionary =
                    JsonConvert.DeserializeObject<Dictionary<string, GlobalVolume>>(userVolumeData);

                // The indexer adds or overwrites, so an existing friendId has its old entry
                // replaced rather than throwing.
                userVolumeDictionary[friendId] = RoomInfoObject.current.volume;
                var playerDictionaryJson = JsonConvert.SerializeObject(userVolumeDictionary);

                // The same JSON is written through both LocalDataHandler and SettingsHandler.
                LocalDataHandler.SaveSetting(SettingsCalls.VolumeData, playerDictionaryJson);
                SettingsHandler.UpdateSetting(SettingsCalls.VolumeData, playerDictionaryJson, save: true);
            }
            else
            {
                // An empty or missing setting starts a new map holding only this friend.
                var userVolumeDictionary = new Dictionary<string, GlobalVolume>
                {
                    {
                        friendId, RoomInfoObject.current.volume
                    }
                };

                var playerDictionaryJson = JsonConvert.SerializeObject(userVolumeDictionary);

                LocalDataHandler.SaveSetting(SettingsCalls.VolumeData, playerDictionaryJson);
                SettingsHandler.UpdateSetting(SettingsCalls.VolumeData, playerDictionaryJson, save: true);
            }
        }

        public void SetMicStatus(MicStatus micStatus, PlayerController player)
        {
            // Clearing the mute buttons and both indicators first means each case only switches on
            // what it needs, and nothing from the previous status survives.
            ResetMicObjects();
            switch (micStatus)
            {
                // Unknown values fall through to Normal.
                default:
                case MicStatus.Normal:

                    blockMicButton.interactable = true;
                    // Listeners are cleared before adding, so repeated calls leave exactly one
                    // BlockMic handler.
                    blockMicButton.onClick.RemoveAllListeners();
                    blockMicButton.onClick.AddListener(delegate { BlockMic(); });
                    blockMicModular.SetTextObj("MICBLOCK", "MICBLOCK");
                    
                    if(gamepadNavHelper) gamepadNavHelper.enableNavigation = true;

                    break;

                case MicStatus.Blocked:

                    blockMicButton.interactable = true;
                    blockMicButton.onClick.RemoveAllListeners();
                    blockMicButton.onClick.AddListener(delegate { BlockMic(); });
                    // The same BlockMic handler also unblocks; BlockMic decides the direction from
                    // currentStatus.
                    blockMicModular.SetTextObj("MICUNBLOCK", "MICUNBLOCK");

                    micBlockedIndicator.SetActive(true);
                    if (gamepadNavHelper) gamepadNavHelper.enableNavigation = false;

                    var isAdmin = LocalDataHandler.GetSettingAsInt(SettingsCalls.AdminConsoleLevel) >= 4;

                    // Mute is available to admins, or when the given player's master value matches
                    // the local PlayerMaster setting. BlockMic passes a null player, so in that
                    // call only admins qualify.
                    if (isAdmin || (player != null && player.master == LocalDataHandler.GetSettingAsInt(SettingsCalls.PlayerMaster)))
                    {
                        muteButton.interactable = true;
                    }

                    break;

                case MicStatus.Disabled:

                    // Disabled leaves the block button as it was and only shows the no-mic
                    // indicator.
                    noMicIndicator.SetActive(true);
                    if (gamepadNavHelper) gamepadNavHelper.enableNavigation = false;

                    break;
            }
        }

        private void ResetMicObjects()
        {
            unmuteButton.interactable = false;
            muteButton.interactable = false;

            micBlockedIndicator.SetActive(false);
            noMicIndicator.SetActive(false);
        }

        /// <summary>
        /// When the player mic button is clicked, this method is called.
        /// </summary>
        public void BlockMic()
        {
            // Whether voice chat is on in the room decides if blocking asks for confirmation.
            bool shouldEnableWarning = LocalDataHandler.activeRoomHandler.roomData.voiceChat;
            // Captured before any toggle, so the closure below acts on the direction chosen at
            // click time.
            var justBlock = currentStatus == MicStatus.Normal;

            void OnClick(bool buttonClicked, AudioManager.AudioClipType clickType)
            {
                // A false buttonClicked leaves everything unchanged.
                if(!buttonClicked) return;
                
                // Normal becomes Blocked, and Blocked or Disabled becomes Normal. The name turns
                // cyan while the player is blocked.
                currentStatus = currentStatus == MicStatus.Normal ? MicStatus.Blocked : MicStatus.Normal;
                playerName.color = 
                    this.currentStatus == MicStatus.Normal ? Color.white : ColorExtensions.HexCodeToColor("#00FFFF");
                
                SetMicStatus(currentStatus, default);

                // Blocking records this friend in noMicGuard and forces the networked speech
                // status to NotSpeaking; unblocking clears the guard.
                if (justBlock)
                {
                    LocalDataHandler.noMicGuard = friendId;

                    var controller =
                        PhotonNetworkController.Instance.playerObjects[userId].GetComponent<PlayerController>();
                    controller.networkedPlayer.networkedSpeechStatus = (int)SpeechStatus.NotSpeaking;
                }
                else
                {
                    LocalDataHandler.noMicGuard = string.Empty;
                }

                // The master client broadcasts a global block and updates the name handler at
                // once; other clients broadcast only a local block event.
                if (PhotonNetwork.IsMasterClient)
                {
                    var chatArgs = new ChatArgs
                    {
                        userId = userId,
                        justBlock = justBlock
                    };

                    NetworkingHandler.BroadcastEvent(NetEvent.EventType.GlobalBlockChat, chatArgs);

                    FlickeringNameHandler.Instance.UpdateChatStatus
                        (userId, justBlock ? NetworkedPlayer.ChatStatus.Blocked : NetworkedPlayer.ChatStatus.None);
                }
                else
                {
                    var chatArgs = new ChatArgs
                    {
                        userId = userId,
                        justBlock = justBlock
                    };

                    NetworkingHandler.BroadcastEvent(NetEvent.EventType.LocalBlockChat, chatArgs);
                }

                // Every client then stores the chat status on its own name-handler reference for
                // this user.
                FlickeringNameHandler.Instance.playerReferences[userId].chatStatus = justBlock ? NetworkedPlayer.ChatStatus.Blocked : NetworkedPlayer.ChatStatus.None;
                
                // SetMicStatus has just set gamepadNavHelper.enableNavigation (true for Normal,
                // false for Blocked). After the delay, that flag is copied to every selectable.
                StartCoroutine(C_SetupGamepadNavigation());
            }

            var warningSettings = new WarningSettings
            {
                title = "Chat",
                message = $"Are they harassing?\nWould you like to {(justBlock ? "block" : "enable")} their chat?"
            };

            // There are three paths. Blocking with room voice chat on asks through the global
            // block warning. Blocking with it off runs OnClick at once, as if confirmed.
            // Unblocking asks through a normal warning.
            if(justBlock && shouldEnableWarning)
            {
                warningSettings.buttonSettings = WarningButtonSettings.Same;
                
                warningSettings.SetButtonCallBacks(null, OnClick);
                
                WarningHandler.GlobalBlockChatWarning(warningSettings);
            }else if(justBlock && !shouldEnableWarning)
            {
                OnClick(true, AudioManager.AudioClipType.Menu_NormalButton);
            }
            else
            {
                warningSettings.buttonSettings = WarningButtonSettings.Same;
                
                warningSettings.SetButtonCallBacks(null, OnClick);
                
                WarningHandler.NormalWarning(warningSettings);
            }
        }

        /// <summary>
        /// Mute or unmute the player.
        /// </summary>
        /// <param name="mute"></param>
        public void MutePlayer(bool mute)
        {
            var isAdmin = LocalDataHandler.GetSettingAsInt(SettingsCalls.AdminConsoleLevel) >= 4;

            if (!isAdmin)
            {
                // Non-admins need a PlayerMaster setting equal to the local player's property
                // under playerMasterCheatKey. object.Equals compares the boxed values, so a value
                // of another numeric type also fails. On failure a MASTER_CLIENT detection is sent
                // with this row's name and nothing is broadcast.
                if (!object.Equals(LocalDataHandler.GetSettingAsInt(SettingsCalls.PlayerMaster),
                    PhotonNetwork.LocalPlayer.CustomProperties[PhotonNetController.playerMasterCheatKey]))
                {
                    APIManager.SendDetection(gameObject.name, APIManager.DetectionType.MASTER_CLIENT);
                    return;
                }
            }
            
            // The event carries the user id and the mute flag. The name turns red when muted and
            // cyan when unmuted.
            NetworkingHandler.BroadcastEvent(NetEvent.EventType.MutePlayer, new Tuple<string, bool>(userId, mute));
            playerName.color = ColorExtensions.HexCodeToColor(mute ? "#FF0000" : "#00FFFF");
        }

        /// <summary>
        /// Show the admin panel.
        /// </summary>
        public void ShowAdminPanel()
        {
            // The profile is found under the Players_Normal root by this row's name plus a double
            // "(Clone)" suffix.
            var playerRoot = TransformUtils.FindGrandParent("Players_Normal");
            // Taking the child at this row's own sibling index resolves to this row's transform.
            var playerDisplay = transform.parent.GetChild(transform.GetSiblingIndex());
            var playerProfile = playerRoot.Find(playerDisplay.name + "(Clone)(Clone)");

            // The controller sits at a fixed child path (the first child, then its fifth child),
            // so reordering the profile hierarchy breaks this lookup.
            var playerController = playerProfile.GetChild(0).GetChild(4).GetComponent<PlayerController>();

            var spots = GameObject.FindObjectOfType<GameManager>().playerSpots;

            // swapAllowed is set before the RPC asks the spot at the player's place to give
            // ownership to the local player.
            LocalDataHandler.swapAllowed = true;
            spots[(int)playerController.myPlace].photonView.RPC("TakeOwnership", PhotonNetwork.LocalPlayer);
        }

        /// <summary>
        /// Load the items for the player row.
        /// </summary>
        /// <param name="cosmetics"></param>
        public void LoadPlayerCosmetics(CosmeticsData cosmetics, BaseUnlockablePrefabHandler.UnlockableType type = BaseUnlockablePrefabHandler.UnlockableType.None)
        {
            // With a type, only that slot is refreshed; without one, the beak, skin and eyes are
            // all reloaded.
            if (type != BaseUnlockablePrefabHandler.UnlockableType.None)
            {
                var quick = (int)type;
                var getter = type.GetPlayerType();
                
                // The enum's integer picks the source: 2 or less reads storeData, 3 and 4 read
                // valentinePackListAdder, and anything higher reads the CosmeticStand above this
                // row. For example, value 3 indexes valentinePackListAdder by the type's player
                // type.
                switch (quick)
                {
                    case <= 2:
                        SwitchUnlockableSprite(type,
                            GameObject.FindObjectOfType<StoreHandler>().storeData[(int)getter].items[cosmetics.GetInt(type)]);
                        break;
                    case <= 4:
                        SwitchUnlockableSprite(type,
                            GameObject.FindObjectOfType<StoreHandler>().valentinePackListAdder[(int)getter].items[cosmetics.GetInt(type)]);
                        break;
                    default:
                        SwitchUnlockableSprite(type, GetComponentInParent<CosmeticStand>().unlockables[cosmetics.GetInt(type)]);
                        break;
                }
            }
            else
            {
                // A CosmeticStand anywhere in the scene makes custom items come from its
                // unlockables; the fallback items still come from the store.
                var isClosetTournament = GameObject.FindObjectOfType<CosmeticStand>();
                var storeHandler = GameObject.FindObjectOfType<StoreHandler>();

                var beakType = BeakItem.BeakSide.Top;
                Sprite beakSprite = null;

                // Top is checked before Bottom, so when both are customised the bottom sprite and
                // side win.
                if (cosmetics.HasBeakCustomization(BeakItem.BeakSide.Top))
                {
                    // The stand path leaves beakType at Top, so its sprite always goes to the hat
                    // image.
                    if (isClosetTournament)
                        beakSprite = isClosetTournament.unlockables[cosmetics.GetCustomIntForBeak(BeakItem.BeakSide.Top)].sprite;
                    else
                    {
                        var beak = storeHandler.storeData[(int)Wearable.WearableType.Beak].items[cosmetics.GetCustomIntForBeak(BeakItem.BeakSide.Top)];
                        
                        beakType = beak.GetCustomData<BeakItem>().side;
                        beakSprite = beak.sprite;
                    }
                }

                if (cosmetics.HasBeakCustomization(BeakItem.BeakSide.Bottom))
                {
                    if (isClosetTournament)
                        beakSprite = isClosetTournament.unlockables[cosmetics.GetCustomIntForBeak(BeakItem.BeakSide.Bottom)].sprite;
                    else
                    {
                        var beak = storeHandler.storeData[(int)Wearable.WearableType.Beak].items[cosmetics.GetCustomIntForBeak(BeakItem.BeakSide.Bottom)];
                        
                        beakType = beak.GetCustomData<BeakItem>().side;
                        beakSprite = beak.sprite;
                    }
                }

                // A Bottom beak goes to the icon image and any other to hat. With no custom beak,
                // hat shows the Beak list item at headCosmetic.
                if (beakSprite != null)
                {
                    var targetImage = (beakType == BeakItem.BeakSide.Bottom) ? icon : hat;
                    targetImage.sprite = beakSprite;
                }
                else
                {
                    hat.sprite = storeHandler.storeData[(int)Wearable.WearableType.Beak].items[cosmetics.headCosmetic].sprite;
                }

                // A custom skin is used only when gooseCosmetic is non-zero. Otherwise clothes
                // shows the Skin list item at gooseCosmetic, e.g. 0 gives the first item.
                if (cosmetics.HasSkinCustomization() && cosmetics.gooseCosmetic != 0)
                {
                    Sprite skinSprite;

                    if (isClosetTournament)
                        skinSprite = isClosetTournament.unlockables[cosmetics.GetCustomIntForSkin()].sprite;
                    else
                    {
                        var skin = storeHandler.storeData[(int)Wearable.WearableType.Skin].items[cosmetics.GetCustomIntForSkin()];
                        skinSprite = skin.sprite;
                    }
                    
                    clothes.sprite = skinSprite;
                }
                else
                {
                    clothes.sprite = storeHandler.storeData[(int)Wearable.WearableType.Skin].items[cosmetics.gooseCosmetic].sprite;    
                }

                // Eyes follow the same pattern, falling back to the Eyes list item at eyePatch.
                if (cosmetics.HasEyeCustomization())
                {
                    Sprite eyeSprite;

                    if (isClosetTournament)
                        eyeSprite = isClosetTournament.unlockables[cosmetics.GetCustomIntForEyes()].sprite;
                    else
                    {
                        var eyes = storeHandler.storeData[(int)Wearable.WearableType.Eyes].items[cosmetics.GetCustomIntForEyes()];
                        eyeSprite = eyes.sprite;
                    }
                    
                    eyes.sprite = eyeSprite;
                }
                else
                {
                    eyes.sprite = storeHandler.storeData[(int)Wearable.WearableType.Eyes].items[cosmetics.eyePatch].sprite;
                }
            }
        }

        /// <summary>
        /// Switch the unlockable items in the player row.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="unlockable"></param>
        private void SwitchUnlockableSprite(BaseUnlockablePrefabHandler.UnlockableType type, UnlockableInfo unlockable)
        {
            // Hat and Icon both draw into the hat image.
            switch (type)
            {
                case BaseUnlockablePrefabHandler.UnlockableType.Hat:
                case BaseUnlockablePrefabHandler.UnlockableType.Icon:

                    hat.sprite = unlockable.sprite;
                    break;

                case BaseUnlockablePrefabHandler.UnlockableType.Outfit:

                    // The exact-type tests mean that a subclass of either item type, or any other
                    // type, leaves clothes unchanged.
                    if (unlockable.GetType() == typeof(OutfitItem))
                    {
                        var outfit = (OutfitItem)unlockable;
                        clothes.sprite = outfit.sprite;
                    }
                    else if (unlockable.GetType() == typeof(ClothingItem))
                    {
                        var clothing = (ClothingItem)unlockable;
                        clothes.sprite = clothing.sprite;
                    }

                    break;

                case BaseUnlockablePrefabHandler.UnlockableType.Eyes:

                    eyes.sprite = unlockable.sprite;
                    break;
            }
        }

        /// <summary>
        /// When the player row button is clicked, play the button sound.
        /// </summary>
        private void ButtonClick()
        {
            AudioManager.OnPlayOneShot(this, AudioManager.AudioClipType.Menu_NormalButton);
        }
        
        public List<GamepadNavigationGridElement> GetGamepadNavigators(int x, int y)
        {
            // Builds two navigation cells, one at (x, y) and one at (x, y + 1).
            List<GamepadNavigationGridElement> gridElements = new();
            List<GamepadSelector> localizedObjects = new();
            List<GamepadSelector> objects = new();
            
            localizedObjects.AddRange(localSelectables);

            // In list mode the enabled icon, hat and eyes images join the first cell; in grid mode
            // only an enabled icon joins the second cell.
            if (!isGrid)
            {
                if(icon.enabled) localizedObjects.Add(icon.gameObject.GetComponent<GamepadSelector>());
                if(hat.enabled) localizedObjects.Add(hat.gameObject.GetComponent<GamepadSelector>());
                if(eyes.enabled) localizedObjects.Add(eyes.gameObject.GetComponent<GamepadSelector>());
            }
            
            else if(icon.enabled) objects.Add(icon.gameObject.GetComponent<GamepadSelector>());

            // The first cell enables only the right direction and the second only the left; both
            // use KeepOnReset.
            GamepadNavigationGridElement local = new(x, y, localizedObjects.ToArray())
            {
                selectOnUp = false,
                selectOnDown = false,
                selectOnRight = true,
                selectOnLeft = false,
                type = GamepadNavigationType.KeepOnReset
            };

            GamepadNavigationGridElement global = new(x, y + 1, objectSelectables.Concat(objects).ToArray())
            {
                selectOnUp = false,
                selectOnDown = false,
                selectOnRight = false,
                selectOnLeft = true,
                type = GamepadNavigationType.KeepOnReset    
            };
            
            gridElements.Add(local);
            gridElements.Add(global);

            return gridElements;
        }

        /// <summary>
        /// Setup the gamepad navigation in the player row.
        /// </summary>
        /// <param name="setup"></param>
        public void SetupGamepadNavigation(bool setup)
        {
            // Sets one flag on the helper and on every selectable in both arrays, keeping them in
            // step.
            gamepadNavHelper.enableNavigation = setup;
            for (var i = 0; i < localSelectables.Length; i++)
            {
                localSelectables[i].enableNavigation = setup;
            }

            for (var i = 0; i < objectSelectables.Length; i++)
            {
                objectSelectables[i].enableNavigation = setup;
            }
        }

        /// <summary>
        /// Setup the gamepad navigation again after a short delay.
        /// </summary>
        /// <returns></returns>
        private IEnumerator C_SetupGamepadNavigation()
        {
            // Waits 0.25 s, then reapplies whatever flag the helper holds at that moment.
            yield return new WaitForSeconds(0.25f);
            SetupGamepadNavigation(gamepadNavHelper.enableNavigation);
        }
        
        #endregion
    }
}
