/*
 * Checks the menu's rules one class at a time, with no scene loaded: objects are built by hand and
 * set up through reflection. Room makes lobby entries the way the room list would report them, and
 * quick play's handler receives those lists directly. The popups, the menu screen, the refresh
 * button and the translation manager are each built from a prefab, switched on, and moved on with
 * EngineLoop.RunFrame or Frames.Wait. Tests that write to PlayerPrefs, the player's nickname, the
 * language or files on disk undo those writes in finally blocks, so the other tests start from the
 * same state.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Handlers.CommonHandlers.UIHandlers;
using Handlers.MenuSceneHandlers;
using Handlers.QuickPlayHandler;
using Objects.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using RoomInfo = Photon.Realtime.RoomInfo;

namespace Tests.Menu
{
    /// <summary>The rules the menu's jobs rest on: quick play's choice of room, the popups, the menu screen's canvases and nicknames, the data refresh's cooldown.</summary>
    public class MenuRulesTests
    {
        /// <summary>
        /// A Unix time in seconds, the given number of minutes before now. It is stored as the
        /// room's since property.
        /// </summary>
        static long MinutesAgo(int minutes) => DateTimeOffset.UtcNow.ToUnixTimeSeconds() - minutes * 60L;

        /// <summary>A listed room: its players, mode, level gate, language, chat translation, state (0 in lobby) and since when.</summary>
        static RoomInfo Room(string name, int players, string mode = "Classic", int levelGate = 0, int language = 0, string translation = "0", int state = 0, long since = 0, int max = 10)
        {
            // The room properties quick play filters on, keyed by the network controller's
            // property names.
            var properties = new Hashtable
            {
                { PhotonNetController.type, mode }, { PhotonNetController.levelGateByte, levelGate }, { PhotonNetController.languageByte, language },
                { PhotonNetController.translationTypeReal, translation }, { PhotonNetController.C0Byte, state }, { PhotonNetController.smallPatch, since }
            };
            // A listed room, as the lobby's list hands it on (its constructor is the client's own).
            var room = (RoomInfo)Activator.CreateInstance(typeof(RoomInfo), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new object[] { name, properties }, null);
            // Max players, the open flag and the player count are not part of the constructor, so
            // they are set afterwards through reflection.
            Fields.Set(room, "maxPlayers", max);
            Fields.Set(room, "isOpen", true);
            room.GetType().GetProperty("PlayerCount").SetValue(room, players);
            return room;
        }

        /// <summary>The global panels with their one-button popup, which quick play reports through.</summary>
        static GenericPopupHandler Panels()
        {
            // Built from the prefabs with their own objects, so no menu scene is needed.
            var panels = UIParts.Prefab<GlobalPanelsHandler>("Global Panels");
            var popup = UIParts.Prefab<GenericPopupHandler>("One Button");
            // The popup gets two plain buttons, enough for it to be opened and closed.
            Fields.Set(popup, "buttons", new[] { new GameObject("b1").AddComponent<Button>(), new GameObject("b2").AddComponent<Button>() });
            // Registers the popup as the OneButton variant, which quick play opens when it finds
            // no room.
            Fields.Set(panels, "genericPopups", new Utilities.SerializableDictionary<GenericPopupHandler.PopupVariant, GenericPopupHandler> { [GenericPopupHandler.PopupVariant.OneButton] = popup });
            panels.gameObject.SetActive(true);
            return popup;
        }

        static QuickPlayHandler Searching(QuickPlayOptions options)
        {
            // A fresh handler marked as searching, with the given options in its private field.
            // OnRoomListUpdate then joins straight from the list it is given.
            var handler = new GameObject("Quick Play").AddComponent<QuickPlayHandler>();
            handler.UsingQuickPlay = true;
            Fields.Set(handler, "_currentOptions", options);
            return handler;
        }

        /// <summary>
        /// The room the handler has chosen to join. It is null while it is joining none.
        /// </summary>
        static string Joining(QuickPlayHandler handler) => (string)Fields.Get(handler, "_currentRoomName");

        [Fact]
        public void QuickPlayJoinsTheFullestRoomThatFitsTheModeLevelLanguageAndTranslationsAndHasWaitedLessThanItsLimit()
        {
            // The search asks for Classic, level gate 1, language 2 with 5 as the second choice,
            // and no chat translation.
            var handler = Searching(new QuickPlayOptions { GameMode = (byte)EGameMode.Classic, LevelGate = 1, MainLanguage = 2, AlternateLanguage = 5 });
            handler.OnRoomListUpdate(new List<RoomInfo>
            {
                Room("other mode", 8, mode: "GooseHunt", levelGate: 1, language: 2),
                Room("ungated", 8, levelGate: 0, language: 2),
                Room("other language", 8, levelGate: 1, language: 3),
                Room("translated", 8, levelGate: 1, language: 2, translation: "1"),
                Room("lobby too long", 8, levelGate: 1, language: 2, since: MinutesAgo(6)),
                Room("full", 10, levelGate: 1, language: 2),
                Room("in progress", 9, levelGate: 1, language: 2, state: 1, since: MinutesAgo(10)),
                Room("few", 3, levelGate: 1, language: 5, since: MinutesAgo(4)),
                Room("most", 6, levelGate: 1, language: 2),
            });
            // Each other room fails one rule: wrong mode, gate 0, language 3, translation on, 6
            // minutes in lobby, 10 of 10 players, or still playing while lobby rooms exist. That
            // leaves "few" (3 players, second language) and "most" (6), and the room with more
            // players wins.
            Assert.Equal("most", Joining(handler));

            // With no room in its lobby, one in progress for less than 15 minutes is joined.
            handler = Searching(new QuickPlayOptions { GameMode = (byte)EGameMode.Classic, IncludeChatTranslation = true });
            handler.OnRoomListUpdate(new List<RoomInfo> { Room("playing long", 5, state: 1, since: MinutesAgo(16)), Room("playing", 2, translation: "1", state: 1, since: MinutesAgo(14)) });
            // "playing long" is past 15 minutes at 16. "playing" is at 14, and its translation is
            // accepted because this search includes it.
            Assert.Equal("playing", Joining(handler));
        }

        [Fact]
        public void ARoomLeftTwiceIsSkippedForAnHourAndWithNothingLeftQuickPlaySaysNoRoomWasFound()
        {
            GenericPopupHandler popup = Panels();
            var handler = Searching(new QuickPlayOptions { GameMode = (byte)EGameMode.Classic });
            for (int leaves = 1; leaves <= 2; leaves++)
            {
                // Marked as searching again each round, so each new list is a new search.
                handler.UsingQuickPlay = true;
                handler.OnRoomListUpdate(new List<RoomInfo> { Room("pond", 4) });
                Assert.Equal("pond", Joining(handler));
                handler.OnLeftRoom();
                // Leaving the room clears the chosen name.
                Assert.Null(Joining(handler));
            }

            handler.UsingQuickPlay = true;
            handler.OnRoomListUpdate(new List<RoomInfo> { Room("pond", 4) });
            // After two leaves, "pond" is skipped. The list holds nothing else, so nothing is
            // joined and the no-room popup opens.
            Assert.Null(Joining(handler));
            Assert.True(popup.IsOpen());

            var exclusion = new QuickPlayExclusion();
            exclusion.Increment();
            // One leave does not exclude a room; the second does.
            Assert.False(exclusion.IsExcluded);
            exclusion.Increment();
            Assert.True(exclusion.IsExcluded);
            // Moves the exclusion's start back an hour and one millisecond (3600001 ms), just past
            // the hour, so it lapses.
            Fields.Set(exclusion, "_excludedAt", Environment.TickCount - 3600001);
            Assert.False(exclusion.IsExcluded);
        }

        [Fact]
        public void ACheckboxPopupHandsItsButtonsTheTickAndClosesAndAReopenedPopupForgetsTheOldButtonsCallback()
        {
            var popup = UIParts.Prefab<GenericPopupCheckboxHandler>("Checkbox Popup");
            Button first = new GameObject("b1").AddComponent<Button>(), second = new GameObject("b2").AddComponent<Button>();
            // Two buttons with their texts, set the way the prefab would wire them.
            Fields.Set(popup, "buttons", new[] { first, second });
            Fields.Set(popup, "buttonTexts", new TMP_Text[] { new GameObject("t1").AddComponent<TextMeshProUGUI>(), new GameObject("t2").AddComponent<TextMeshProUGUI>() });
            var answers = new List<string>();

            // Each button's callback gets the checkbox's state when it is pressed.
            popup.SetupPrompt("Leave?", "Leave the room?", "Yes", ticked => answers.Add("yes " + ticked), "No", ticked => answers.Add("no " + ticked), "Don't ask again");
            Assert.True(popup.IsOpen());
            Assert.Equal("Don't ask again", ((TMP_Text)Fields.Get(popup, "checkboxText")).text);
            ((Toggle)Fields.Get(popup, "checkbox")).isOn = true;
            // The second button hands the tick (True) to its own callback and closes the popup.
            second.onClick.Invoke();
            Assert.False(popup.IsOpen());
            Assert.Equal(new[] { "no True" }, answers);

            popup.OpenPopup("Note", "Saved.", "Okay", () => answers.Add("okay"));
            // Opened as a plain one-button popup, it hides the second button and the checkbox.
            Assert.False(second.gameObject.activeSelf);
            Assert.False(((Toggle)Fields.Get(popup, "checkbox")).gameObject.activeSelf);
            // Only the new callback runs: no "yes" is added, and the second press adds nothing
            // more.
            first.onClick.Invoke();
            first.onClick.Invoke();
            Assert.Equal(new[] { "no True", "okay" }, answers);
        }

        [Fact]
        public void TheMenuScreenFadesToACanvasKeepsTheNicknamesInStepSavesThemAndGoesBackToTheStartWhenIdle()
        {
            var screen = UIParts.Prefab<MainMenuScreenHandler>("Main Menu");
            // Two nickname fields, which must always show the same name.
            screen.nicknames = new[] { UIParts.Prefab<TMP_InputField>("nick 1"), UIParts.Prefab<TMP_InputField>("nick 2") };
            foreach (var field in screen.nicknames) field.gameObject.SetActive(true);
            CanvasGroup start = screen.GetStartScene(), play = new GameObject("Play").AddComponent<CanvasGroup>();
            screen.gameObject.SetActive(true);
            // One frame lets the screen start on its start canvas before the transition.
            EngineLoop.RunFrame();

            screen.TransitionTo(play);
            // The target canvas takes input from the moment the transition starts, before it is
            // fully shown.
            Assert.True(play.interactable);
            Frames.Wait(MainMenuScreenHandler.TRANSITION_TIME / 2);
            // Halfway through TRANSITION_TIME the fade is between its ends.
            Assert.InRange(play.alpha, 0.2f, 0.8f);
            Frames.Wait(MainMenuScreenHandler.TRANSITION_TIME);
            Assert.Same(play, screen.GetCurrentScene());
            Assert.Equal((1f, 0f), (play.alpha, start.alpha));
            // Once the fade ends, the canvas faded out is switched off.
            Assert.False(start.gameObject.activeSelf);

            try
            {
                screen.nicknames[0].text = "Honk";
                // Ending an edit in one field copies the name to the other and saves it under
                // INPUT_NICKNAME_KEY.
                screen.nicknames[0].onEndEdit.Invoke("Honk");
                Assert.Equal("Honk", screen.nicknames[1].text);
                Assert.Equal("Honk", PlayerPrefs.GetString(MainMenuScreenHandler.INPUT_NICKNAME_KEY));
            }
            finally
            {
                // The saved name is also the player's Photon name: the next tests' players go by none again.
                PlayerPrefs.DeleteKey(MainMenuScreenHandler.INPUT_NICKNAME_KEY);
                Photon.Pun.PhotonNetwork.NickName = GGDManager.SavConstants.Nickname = string.Empty;
            }

            // Left idle past its limit, the screen goes back to the start canvas.
            Frames.Wait(601);
            Assert.Same(start, screen.GetCurrentScene());
        }

        [Fact]
        public void TheDataRefreshButtonWaitsOutACooldownSavedEarlierAndAfterARefreshItIsLockedForTwoMinutes()
        {
            // A cooldown saved 90 seconds ago, in the same binary date format the button writes.
            PlayerPrefs.SetString("game refresh timer", DateTime.UtcNow.AddSeconds(-90).ToBinary().ToString());
            var refresh = UIParts.Prefab<UserDataRefreshButton>("Refresh");
            var button = (Button)Fields.Get(refresh, "button");
            refresh.gameObject.SetActive(true);
            refresh.Init();
            Assert.False(button.interactable);
            // 90 seconds gone plus 31 waited is 121, past the two minutes, so the button is on
            // again.
            Frames.Wait(31);
            Assert.True(button.interactable);

            // Pressed twice: one refresh (the backend isn't there, so it fails), then the two minutes' wait.
            button.onClick.Invoke();
            button.onClick.Invoke();
            // Waits for both presses to settle: the timer is saved again, the button is off and no
            // refresh coroutine is left running.
            Assert.True(ServicesBackend.RunUntil(() => PlayerPrefs.HasKey("game refresh timer") && !button.interactable && Fields.Get(refresh, "refreshCoroutine") == null));
            Frames.Wait(110);
            Assert.False(button.interactable);
            // 110 plus 11 is 121, past the 120-second lock.
            Frames.Wait(11);
            Assert.True(button.interactable);
        }
            [Fact]
        public void TheTranslationManagerLoadsItsLanguagesFilesLabelsShowTheCurrentLanguageAndFollowAChangeAndMissingKeysFallBack()
        {
            string languageBefore = Localizer.CurrentLanguageCode;
            // A new folder name for each run, so files left by another run are never read.
            string directory = "Translations-" + Guid.NewGuid().ToString("N");
            string folder = System.IO.Path.Combine(Application.streamingAssetsPath, directory);
            System.IO.Directory.CreateDirectory(folder);
            try
            {
                foreach (var (language, text) in new[] { ("en", "Play"), ("fr", "Jouer") })
                    System.IO.File.WriteAllText(System.IO.Path.Combine(folder, language + ".json"), JsonUtility.ToJson(new Velnodex.Translation.Translation(null) { Language = language, Keys = new List<string> { "PLAY" }, Values = new List<string> { text } }));
                var settings = ScriptableObject.CreateInstance<Velnodex.Translation.TranslateScriptableObject>();
                settings.TranslationDirectory = directory;
                // The object starts inactive, so Settings is assigned before the manager wakes up
                // and reads its directory.
                var managerObject = Frames.Inactive("Translations");
                var manager = managerObject.AddComponent<Velnodex.Translation.TranslationManager>();
                manager.Settings = settings;
                managerObject.SetActive(true);
                var label = UIParts.Prefab<Velnodex.Translation.TranslationHelper>("Play Label");
                Fields.Set(label, "TranslateKey", "PLAY");
                label.gameObject.SetActive(true);
                EngineLoop.RunFrame();

                Assert.True(manager.Ready);
                Assert.Equal("Play", ((TextMeshProUGUI)Fields.Get(label, "TextMPObject")).text);
                // The language selector changes it through the global manager, which hands it on.
                global::TranslationManager.ChangeLocalization("fr");
                EngineLoop.RunFrame();
                Assert.Equal("Jouer", ((TextMeshProUGUI)Fields.Get(label, "TextMPObject")).text);
                Assert.Equal("Jouer", global::TranslationManager.GetTranslation("PLAY"));
                // A key that none of the files hold returns the fallback given.
                Assert.Equal("fallback", manager.GetTranslation("QUIT", "fallback"));
                // The available languages come from the two files, in order.
                Assert.Equal(new[] { "en", "fr" }, manager.GetAvailableTranslationLocaleList().ToArray());
            }
            finally
            {
                // Restores the language code and deletes the folder even when an assertion failed.
                Localizer.CurrentLanguageCode = languageBefore;
                System.IO.Directory.Delete(folder, true);
            }
        }
    }
}
