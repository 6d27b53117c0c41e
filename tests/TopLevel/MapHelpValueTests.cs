/*
 * Checks which help text a map feature entry shows, given the local player's role and the current
 * map. A HelpPanelHandler exists, and an inactive, disabled PlayerController registered under
 * "local" supplies the role. The entry listing the current Shared.MapId is used, and the entry
 * under EMap.Random serves maps without one. Feature texts show their fallbackText, or their key
 * when they have only a key, one per line. A role outside the goose set gets an empty name.
 * Shared.MapId and the controller registry are restored in finally.
 */
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.SettingsHandler;
using Managers.GameManagers;
using Objects.PlayerRoles;
using Objects.PlayerRoles.Classic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.TopLevel
{
    public class MapHelpValueTests
    {
        [Fact]
        public void AMapFeatureShowsItsNameAndTextsToTheRolesItIsForAndNothingToOthers()
        {
            new GameObject("help panel").AddComponent<HelpPanelHandler>();
            var player = Frames.Inactive("local").AddComponent<PlayerController>();
            player.PlayerRole = new Goose();
            player.IsLocal = true;
            // Disabling the component stops Unity calling its update methods, so only the fields
            // set here affect the result.
            player.enabled = false;
            PlayerController.PlayerControllers["local"] = player;
            var value = new GameObject("vents help").AddComponent<MapHelpValue>();
            value.nameText = value.gameObject.AddComponent<TextMeshProUGUI>();
            value.infoText = new GameObject("info").AddComponent<TextMeshProUGUI>();
            value.iconSprite = new GameObject("icon").AddComponent<Image>();
            value.nameTranslation = new TranslationItem { key = "HELP_VENTS" };
            var icon = new Sprite();
            value.mapFeatureTranslations = new List<MapFeatureTranslation>
            {
                new MapFeatureTranslation { mapIds = new List<int> { (int)EMap.MallardManor }, featureTranslations = new List<FeatureTranslation>() },
                new MapFeatureTranslation
                {
                    mapIds = new List<int> { (int)EMap.Random }, icon = icon,
                    featureTranslations = new List<FeatureTranslation> { new FeatureTranslation { fallbackText = "Vents:" }, new FeatureTranslation { translationKey = "HELP_VENTS_USE" } }
                }
            };
            value.specificRoles = new List<RoleHelpInfo> { RoleHelpInfo.GOOSE };
            value.includedRoles = new List<RoleType> { RoleType.GOOSE };
            value.allowedGameModes = new List<int> { (int)EGameMode.MAIN_MENU_HALLWAY };
            // The shared map id is saved so the finally block can restore it.
            int map = Shared.MapId;
            try
            {
                // In the lobby of a map without its own entry, a goose sees the generic one.
                Shared.MapId = (int)EMap.GooseChapel;
                value.Show();
                Assert.Equal("HELP_VENTS", value.nameText.text);
                // The first feature's fallbackText appears as written, the second shows its
                // translationKey, and the two are joined by a newline.
                Assert.Equal("Vents:\nHELP_VENTS_USE", value.infoText.text);
                // The icon comes from the chosen entry, here the EMap.Random one.
                Assert.Same(icon, value.iconSprite.sprite);

                // A map's own entry without texts shows the name alone.
                Shared.MapId = (int)EMap.MallardManor;
                value.Show();
                // The MallardManor entry has no texts, so infoText is emptied rather than keeping
                // the previous text.
                Assert.Equal("", value.infoText.text);

                // A duck is not shown the goose's help.
                value.Hide();
                // Hide runs before the role switch, so the empty name checked next comes from this
                // Show.
                player.PlayerRole = new Duck();
                value.Show();
                Assert.Equal("", value.nameText.text);

                // A Sheriff, a goose that kills, is.
                player.PlayerRole = new Sheriff();
                value.Show();
                Assert.Equal("HELP_VENTS", value.nameText.text);
            }
            finally
            {
                Shared.MapId = map;
                PlayerController.PlayerControllers.Remove("local");
            }
        }
    }
}
