/*
 * Fills one help panel entry with a map feature's name, description and icon when the current map,
 * game mode and player role allow it. Show reads the mode, role and map from
 * HelpPanelHandler.Instance, picks the feature entry for that map, then applies three gates before
 * it writes any text. Description lines without a key are written directly, and keyed ones are
 * localized in one batch and appended by a callback. Hide only clears the two texts and leaves the
 * icon and highlight as they are.
 */
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.SettingsHandler;
using Velnodex.Translation;
using Objects.PlayerRoles;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class MapHelpValue : MonoBehaviour
{
    [Separator("ID", true)]
    public string id;

    [Separator("UI", true)]
    public TMP_Text nameText;

    public TMP_Text infoText;

    public Image iconSprite;

    public Image highlight;

    public Button fakeButton;

    [Separator("Map Specific Info", true)]
    [Header("Name of the featire")]
    public TranslationItem nameTranslation;

    [Header("This array defines the type of translation and icon used for a specific map.\n If the current map doesn't have a translation included the map feature\n will not show.")]
    public List<MapFeatureTranslation> mapFeatureTranslations;

    [Header("The description will only be shown based on these conditions. All will show\n for all players lobby/game. GOOSE will show for players with a Goose role.\n DUCK will show for players with a Duck role.\n NEUTRAL will show for players with a neutral role.")]
    public List<RoleHelpInfo> specificRoles;

    [Header("Description will only show for players with these roles.")]
    public List<RoleType> includedRoles;

    [Header("Description will only show if the current game mode is one of the elements.")]
    public List<int> allowedGameModes;

    public void Show()
    {
        HelpPanelHandler instance = HelpPanelHandler.Instance;
        int currentGameMode = instance.GetCurrentGameMode();
        GGDRole mapRole = instance.GetMapRole();
        // A map with neither its own entry nor a generic one stops here and leaves the previous
        // texts in place.
        MapFeatureTranslation mapFeatureTranslation = GetMapFeatureTranslation(instance.GetCurrentMap());
        if (mapFeatureTranslation == null)
        {
            return;
        }
        bool isAllowedGameMode = allowedGameModes.Contains(currentGameMode);
        // ALL passes any role; otherwise a category the role belongs to must be listed, and a role
        // in several categories passes if any one of them is listed.
        bool isAllowedRole = specificRoles.Contains(RoleHelpInfo.ALL)
            || (mapRole.IsGoose() && ContainsSpecificRole(RoleHelpInfo.GOOSE))
            || (mapRole.IsDuck() && ContainsSpecificRole(RoleHelpInfo.DUCK))
            || (mapRole.IsNeutral() && ContainsSpecificRole(RoleHelpInfo.NEUTRAL));
        // CanSee returns 0 for visible and 1 for hidden, hence the comparison.
        bool canSee = CanSee(mapRole, (EGameMode)currentGameMode) == 0;
        if (!isAllowedGameMode || !isAllowedRole || !canSee)
        {
            return;
        }
        nameText.text = Physics2dGameController.Instance.Localization.GetText(nameTranslation.key);
        // With no description lines the name is still shown, but the info text is blanked.
        if (mapFeatureTranslation.featureTranslations == null || mapFeatureTranslation.featureTranslations.Count == 0)
        {
            infoText.text = "";
            return;
        }
        infoText.text = "";
        List<string> list = new List<string>();
        for (int i = 0; i < mapFeatureTranslation.featureTranslations.Count; i++)
        {
            if (string.IsNullOrEmpty(mapFeatureTranslation.featureTranslations[i].translationKey))
            {
                // Fallback texts are joined with no separator, in list order.
                infoText.text += mapFeatureTranslation.featureTranslations[i].fallbackText;
            }
            else
            {
                list.Add(mapFeatureTranslation.featureTranslations[i].translationKey);
            }
        }
        // Without an icon, the image keeps whatever sprite it already had.
        if (mapFeatureTranslation.icon != null)
        {
            iconSprite.sprite = mapFeatureTranslation.icon;
        }
        if (list.Count != 0)
        {
            // All keys are localized in one request, and the callback appends each result on a new
            // line after the fallback text, so fallback A with two keys gives A followed by the
            // two translations on separate lines.
            Physics2dGameController.Instance.Localization.GetText(list.ToArray(), delegate(string[] res)
            {
                foreach (string item in res)
                {
                    string currentText = infoText.text;
                    infoText.text = currentText + "\n" + item;
                }
            });
        }
    }

    public void Hide()
    {
        nameText.text = "";
        infoText.text = "";
    }

    private MapFeatureTranslation GetMapFeatureTranslation(EMap map)
    {
        // An entry that lists this map wins over any generic one, and within each pass the first
        // entry in list order is returned.
        foreach (MapFeatureTranslation mapFeatureTranslation in mapFeatureTranslations)
        {
            if (mapFeatureTranslation.mapIds.Contains((int)map))
            {
                return mapFeatureTranslation;
            }
        }
        // Entries that list EMap.Random act as the fallback for maps that have no entry of their
        // own.
        foreach (MapFeatureTranslation genericFeatureTranslation in mapFeatureTranslations)
        {
            if (genericFeatureTranslation.mapIds.Contains((int)EMap.Random))
            {
                return genericFeatureTranslation;
            }
        }
        return null;
    }

    /// <summary>
    /// Moderators with a velnodex role, the ALL role, and any velnodex role in the lobby always get 0.
    /// A matching goose, murderer or duck role gets 1 if the role is also neutral. A role that only
    /// matches other listed roles gets 1.
    /// </summary>
    private int CanSee(GGDRole role, EGameMode gameMode)
    {
        bool isVelnodex = role.IsVelnodex();
        bool isGoose = role.IsGoose();
        bool isDuck = role.IsDuck();
        bool isNeutral = role.IsNeutral();
        bool isMurderer = role.IsMurderer();
        // A missing profile handler counts as not a moderator.
        bool isModerator = Handlers.MenuSceneHandlers.PlayerProfileHandler.Instance?.IsModerator ?? false;
        // Only MAIN_MENU_HALLWAY counts as the lobby for the relaxed check below.
        bool isInLobby = gameMode == EGameMode.MAIN_MENU_HALLWAY;
        if (isModerator && isVelnodex)
        {
            return 0;
        }
        if (includedRoles.Contains(RoleType.ALL))
        {
            return 0;
        }
        if (isInLobby && (isVelnodex || (isGoose && includedRoles.Contains(RoleType.GOOSE)) || (isMurderer && includedRoles.Contains(RoleType.BILLIE)) || ((isVelnodex || isGoose || isMurderer || isDuck) && includedRoles.Contains(RoleType.GOOSE_AND_DUCKS_LIKE)) || (isNeutral && includedRoles.Contains(RoleType.NEUTRAL))))
        {
            return 0;
        }
        if (isGoose && includedRoles.Contains(RoleType.GOOSE))
        {
            return isNeutral ? 1 : 0;
        }
        if (isMurderer && includedRoles.Contains(RoleType.BILLIE))
        {
            return isNeutral ? 1 : 0;
        }
        if (isDuck && (includedRoles.Contains(RoleType.DUCK) || includedRoles.Contains(RoleType.GOOSE_AND_DUCKS_LIKE)))
        {
            return isNeutral ? 1 : 0;
        }
        // Reached only when no earlier rule matched. For example, a non-neutral duck with only
        // GOOSE listed returns 1 and is hidden, while an empty role list always ends at 0.
        if (!(isNeutral && includedRoles.Contains(RoleType.NEUTRAL)) && (includedRoles.Contains(RoleType.GOOSE) || (isDuck && includedRoles.Contains(RoleType.GOOSE_AND_DUCKS_LIKE)) || includedRoles.Contains(RoleType.BILLIE)))
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// A linear scan that gives the same result as a Contains check on specificRoles.
    /// </summary>
    private bool ContainsSpecificRole(RoleHelpInfo role)
    {
        foreach (RoleHelpInfo specificRole in specificRoles)
        {
            if (specificRole == role)
            {
                return true;
            }
        }
        return false;
    }
}
