/*
 * Tests PlayerRow, one row of the player list, against a MapScene of networked players. It covers
 * how Initialize sets up a row for the local player versus another player, and how moving the
 * volume slider sets and saves a player's volume. It also covers how the fill and level indicator
 * update each frame, how blocking a player's chat works and when muting is allowed. Row builds a
 * row from the prefab with the parts these methods need. Forget resets the shared settings and
 * singletons the tests touch, so each test starts from the same state.
 */
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Newtonsoft.Json;
using Objects;
using Objects.UI;
using Photon.Pun;
using Tests.Managers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.Objects
{
    public class PlayerRowTests
    {
        /// <summary>A player list's row as its prefab holds it (its volume slider running 0-200, the admin button hidden), for the friend given.</summary>
        static PlayerRow Row(string friendId)
        {
            var row = UIParts.Prefab<PlayerRow>("row");
            row.volume.maxValue = 200f;
            // The fill rect is the slider's own RectTransform, whose x scale the per-frame test
            // reads back.
            row.volume.fillRect = row.volume.GetComponent<RectTransform>();
            row.blockMicModular = UIParts.ModularButton("block mic");
            row.gamepadNavHelper = Frames.Inactive("navigation").AddComponent<GamepadNavHelper>();
            row.localSelectables = new[] { new GameObject("local selectable").AddComponent<GamepadSelector>() };
            row.objectSelectables = new[] { new GameObject("selectable").AddComponent<GamepadSelector>() };
            row.friendId = friendId;
            row.adminButton.SetActive(false);
            row.gameObject.SetActive(true);
            return row;
        }

        /// <summary>
        /// Clears the three settings keys, the room's saved volume, the no-mic guard and the
        /// flickering-name references. It then destroys each row's extra objects before the row
        /// itself.
        /// </summary>
        static void Forget(params PlayerRow[] rows)
        {
            foreach (var setting in new[] { SettingsCalls.VolumeData, SettingsCalls.AdminConsoleLevel, SettingsCalls.PlayerMaster })
                PlayerPrefs.DeleteKey(setting.ToString());
            RoomInfoObject.current.volume = null;
            LocalDataHandler.noMicGuard = string.Empty;
            FlickeringNameHandler.Instance.playerReferences.Clear();
            foreach (var row in rows)
            {
                Object.DestroyImmediate(row.blockMicModular.gameObject);
                Object.DestroyImmediate(row.gamepadNavHelper.gameObject);
                Object.DestroyImmediate(row.localSelectables[0].gameObject);
                Object.DestroyImmediate(row.objectSelectables[0].gameObject);
                Object.DestroyImmediate(row.gameObject);
            }
        }

        [Fact]
        public void ARowShowsItsPlayerHostOnlyForTheHostAndTheVoiceButtonsOnlyForOthers()
        {
            var other = Row("friend-b");
            var own = Row("friend-a");
            // In this two-player scene, Players[1] is the other player and Local is the local one;
            // as asserted below, the local player's row carries the host icon.
            using var scene = new MapScene(null, 2);
            try
            {
                other.Initialize(scene.Players[1]);
                // Initialize renames the row to the player's hashed user id. Another player's row
                // gets an enabled transfer button, report, block and mute buttons, a Normal mic
                // status and the default volume.
                Assert.Equal(scene.Players[1].userHashedId, other.name);
                Assert.False(other.hostTransferIcon.activeSelf);
                Assert.True(other.transferButton.gameObject.activeSelf && other.transferButton.interactable);
                Assert.True(other.reportButton.interactable);
                Assert.True(other.blockMicButton.interactable && other.muteButton.interactable);
                Assert.False(other.adminButton.activeSelf);
                Assert.Equal(PlayerRow.MicStatus.Normal, other.currentStatus);
                Assert.Equal(NetworkedPlayer.DefaultVolume, other.volume.value);

                // For the local player the host icon shows, report and mute are off, and the mic
                // status is Disabled with its no-mic indicator on.
                own.Initialize(scene.Local);
                Assert.True(own.hostTransferIcon.activeSelf);
                Assert.False(own.reportButton.interactable);
                Assert.Equal(PlayerRow.MicStatus.Disabled, own.currentStatus);
                Assert.True(own.noMicIndicator.activeSelf);
                Assert.False(own.muteButton.interactable);
            }
            finally
            {
                Forget(other, own);
            }
        }

        [Fact]
        public void MovingTheVolumeSetsHowThePlayerIsHeardAndSavesItBesideTheOtherFriendsVolumes()
        {
            var row = Row("friend-b");
            using var scene = new MapScene(null, 2);
            var player = scene.Players[1];
            // A saved volume for another friend is stored first, so the test can show that saving
            // merges into the stored map rather than replacing it.
            PlayerPrefs.SetString(SettingsCalls.VolumeData.ToString(), JsonConvert.SerializeObject(new Dictionary<string, GlobalVolume> { { "friend-c", new GlobalVolume(30) } }));
            FlickeringNameHandler.Instance.playerReferences[player.userHashedId] = new FlickeringNameHandler.PlayerReference();
            try
            {
                row.Initialize(player);
                // Setting the slider value fires its change handler. That sets the networked
                // volume, the flickering-name reference's volume and the saved entry under the
                // row's friendId.
                row.volume.value = 150f;
                Assert.Equal(150, player.networkedPlayer.networkedVolume);
                Assert.Equal(150, FlickeringNameHandler.Instance.playerReferences[player.userHashedId].volume);
                var saved = JsonConvert.DeserializeObject<Dictionary<string, GlobalVolume>>(PlayerPrefs.GetString(SettingsCalls.VolumeData.ToString()));
                Assert.Equal(150, saved["friend-b"].volume);
                Assert.Equal(30, saved["friend-c"].volume);

                // Once the row bears the local player's id, moving the slider leaves the saved
                // entry at 150.
                row.name = scene.Local.userHashedId;
                row.volume.value = 40f;
                Assert.Equal(150, JsonConvert.DeserializeObject<Dictionary<string, GlobalVolume>>(PlayerPrefs.GetString(SettingsCalls.VolumeData.ToString()))["friend-b"].volume);
            }
            finally
            {
                Forget(row);
            }
        }

        [Fact]
        public void OnTheLoopTheFillFollowsTheVolumeAndTheIndicatorEasesTowardItsLevel()
        {
            var row = Row("friend-b");
            row.speakingVolumeGradient = new Gradient();
            row.volumeGradient = new Gradient();
            row.speakingDefaultBorderColor = Color.red;
            try
            {
                // With maxValue 200, a value of 50 gives a fill x scale of 50 / 200 = 0.25, and
                // the border takes speakingDefaultBorderColor.
                row.SetVolumeSlider(50f);
                Frames.Wait(0.1f);
                Assert.Equal(0.25f, row.volume.fillRect.localScale.x);
                Assert.Equal(Color.red, row.speakingBorder.color);
                // targetVolume is private. Half a second after it is set to 1, the indicator sits
                // between 0.3 and 0.7, so it eases toward the target rather than jumping to it.
                Set(row, "targetVolume", 1f);
                Frames.Wait(0.5f);
                Assert.InRange(row.volumeIndicator.value, 0.3f, 0.7f);
                row.volume.minValue = 10f;
                Frames.Wait(0.1f);
                // Once minValue is raised to 10, the asserted fill scale is 0.
                Assert.Equal(0f, row.volume.fillRect.localScale.x);
            }
            finally
            {
                Forget(row);
            }
        }

        [Fact]
        public void BlockingAChatWithoutVoiceChatIsAtOnceAndUnblockingAsksFirst()
        {
            var row = Row("friend-b");
            using var scene = new MapScene(null, 2);
            var player = scene.Players[1];
            try
            {
                row.Initialize(player);
                // userId is set to the player's hashed id because it keys the flickering-name
                // reference checked below.
                row.userId = player.userHashedId;
                player.networkedPlayer.networkedSpeechStatus = (int)SpeechStatus.Speaking;
                // A first block takes effect at once. The status becomes Blocked, the friend id
                // becomes noMicGuard, the indicator shows, the player's speech is forced to
                // NotSpeaking and gamepad navigation is turned off.
                row.BlockMic();
                Assert.Equal(PlayerRow.MicStatus.Blocked, row.currentStatus);
                Assert.Equal("friend-b", LocalDataHandler.noMicGuard);
                Assert.True(row.micBlockedIndicator.activeSelf);
                Assert.Equal((int)SpeechStatus.NotSpeaking, player.networkedPlayer.networkedSpeechStatus);
                Assert.Equal(NetworkedPlayer.ChatStatus.Blocked, FlickeringNameHandler.Instance.playerReferences[row.userId].chatStatus);
                Assert.False(row.gamepadNavHelper.enableNavigation);
                row.gamepadNavHelper.enableNavigation = true;
                // After 0.3 s the row's selectables have navigation enabled again.
                Frames.Wait(0.3f);
                Assert.True(row.objectSelectables[0].enableNavigation);

                // A second BlockMic on a blocked row asks first through WarningHandler. The status
                // stays Blocked until answer 1 is given, which unblocks the row and clears the
                // guard and the chat status.
                row.BlockMic();
                Assert.Equal(PlayerRow.MicStatus.Blocked, row.currentStatus);
                WarningHandler.Answer(1);
                Assert.Equal(PlayerRow.MicStatus.Normal, row.currentStatus);
                Assert.Equal(string.Empty, LocalDataHandler.noMicGuard);
                Assert.Equal(NetworkedPlayer.ChatStatus.None, FlickeringNameHandler.Instance.playerReferences[row.userId].chatStatus);
            }
            finally
            {
                Forget(row);
            }
        }

        [Fact]
        public void OnlyAnAdminOrAPlayerMasterMatchingTheRoomsMayMuteAndAMismatchIsReported()
        {
            var row = Row("friend-b");
            using var scene = new MapScene(null, 1);
            int reports = APIManager.Instance.eventQueue.Count;
            try
            {
                // A PlayerMaster setting of 3 with no matching property on the local player is a
                // mismatch: one event is queued and the name is not coloured red.
                PlayerPrefs.SetString(SettingsCalls.PlayerMaster.ToString(), "3");
                row.MutePlayer(true);
                Assert.Equal(reports + 1, APIManager.Instance.eventQueue.Count);
                Assert.NotEqual(Color.red, row.playerName.color);

                // Once the local player's cheat property is also 3, the mute goes through and
                // colours the name red.
                PhotonNetwork.LocalPlayer.SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { PhotonNetController.playerMasterCheatKey, 3 } });
                row.MutePlayer(true);
                Assert.Equal(Color.red, row.playerName.color);
                // An admin level of 4 allows the unmute even though PlayerMaster 1 no longer
                // matches. No further report is queued, and the name turns #00FFFF.
                PlayerPrefs.SetString(SettingsCalls.AdminConsoleLevel.ToString(), "4");
                PlayerPrefs.SetString(SettingsCalls.PlayerMaster.ToString(), "1");
                row.MutePlayer(false);
                Assert.Equal(reports + 1, APIManager.Instance.eventQueue.Count);
                Assert.Equal(ColorExtensions.HexCodeToColor("#00FFFF"), row.playerName.color);
            }
            finally
            {
                Forget(row);
            }
        }
    }
}
