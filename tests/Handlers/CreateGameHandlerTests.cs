/*
 * Checks that the create-game screen follows the mode picker. Clicking a mode bubble writes the
 * mode's name and its default map's name into text fields, and shows the beta banner from the
 * map's flag. It also sets the max-player slider's range from the mode. Mode flags the default map
 * as beta exactly when the mode is a team mode, so one flag drives both the team checks and the
 * banner check. The picker built into the prefab is swapped for a bare one that holds the test's
 * mode data.
 */
using Handlers.MenuSceneHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Xunit;

namespace Tests.Handlers
{
    public class CreateGameHandlerTests
    {
        private static GameModeData Mode(string name, int min, int max, bool teams, GameModes.ModeId id = GameModes.ModeId.none) => new GameModeData
        {
            menuInfos = new GameModesData.ModeBubble
            {
                name = name, maxPlayerRange = new MinMaxRangeInt(min, max), TeamModeActive = teams, gamemodeSchema = { GameMode = id },
                defaultBubble = new MapsData.MapBubble { name = name + " map", isMapInBeta = teams }
            }
        };

        [Fact]
        public void PickingAModeShowsItAndItsDefaultMapAndLimitsThePlayerCountAsTheModeAllows()
        {
            var modes = ScriptableObject.CreateInstance<GameModesData>();
            modes.modesMenu = new SerializableDictionary<EGameMode, GameModeData>
            {
                [EGameMode.Classic] = Mode("Classic", 0, 8, false), [EGameMode.GooseHunt] = Mode("Hunt", 3, 10, true),
                [(EGameMode)2] = Mode("Tag", 4, 16, false, GameModes.ModeId.tag)
            };
            var select = Frames.Inactive("Mode Select").AddComponent<ModeSelectHandler>();
            Fields.Set(select, "modesData", modes);
            var create = UIParts.Prefab<CreateGameHandler>("Create Game");
            // The prefab's own picker object is destroyed and the field is pointed at the test's
            // picker before the screen is activated, so the screen starts out wired to the picker
            // that holds these modes.
            Object.DestroyImmediate(((ModeSelectHandler)Fields.Get(create, "modeSelectHandler")).gameObject);
            Fields.Set(create, "modeSelectHandler", select);
            create.gameObject.SetActive(true);
            Slider slider = create.GetMaxPlayerSlider();

            select.ClickBubble(EGameMode.Classic);
            Assert.Equal("Classic", ((TMP_Text)Fields.Get(create, "modeNameText")).text);
            Assert.Equal("Classic map", ((TMP_Text)Fields.Get(create, "mapNameText")).text);
            // Classic's range of 0 to 8 appears on the slider as 1 to 8, and the value is at 8.
            Assert.Equal((1f, 8f, 8f), (slider.minValue, slider.maxValue, slider.value));

            select.ClickBubble(EGameMode.GooseHunt);
            Assert.True(((GameObject)Fields.Get(create, "mapBetaBanner")).activeSelf);
            // For the team mode with range 3 to 10, the value reads 4 after the switch. A value of
            // 7 set by hand reads back as 6.
            Assert.Equal((3f, 10f, 4f), (slider.minValue, slider.maxValue, slider.value));
            slider.value = 7;
            Assert.Equal(6f, slider.value);

            select.ClickBubble((EGameMode)2);
            // Switching from the team mode to the range 4 to 16 leaves the value at 4, the new
            // minimum.
            Assert.Equal((4f, 16f, 4f), (slider.minValue, slider.maxValue, slider.value));

            // Marking the game private hides the settings parent object.
            select.SetGameIsPrivate(true);
            Assert.False(((GameObject)Fields.Get(create, "settingsParent")).activeSelf);
        }
    }
}
