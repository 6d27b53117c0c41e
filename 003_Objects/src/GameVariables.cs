using UnityEngine;

/// <summary>
/// The game's fixed names and team colours: role display names, the hacker team colour (hex, no '#')
/// and per-team colour and translation key.
/// </summary>
public static class GameVariables
{
    public const string HACKER = "Hacker";
    public const string hackerTeamColor = "7DB9D0";

    public const string DUCK_STAINED = "Stained Duck", DUCK_CRIMSON = "Crimson Duck", DUCK_GOLDEN = "Golden Duck",
        DUCK_TANGERINE = "Tangerine Duck", DUCK_EMERALD = "Emerald Duck", DUCK_TEAL = "Teal Duck",
        DUCK_CYAN = "Cyan Duck", DUCK_AMBER = "Amber Duck", DUCK_ORANGE = "Orange Duck",
        DUCK_GOLDENROD = "Goldenrod Duck", DUCK_SAFFRON = "Saffron Duck", DUCK_GARNET = "Garnet Duck",
        DUCK_RUBY = "Ruby Duck";

    public const string GOOSE_CLASSIC = "Classic Goose", GOOSE_AMBER = "Amber Goose", GOOSE_CYAN = "Cyan Goose",
        GOOSE_EMERALD = "Emerald Goose", GOOSE_GARNET = "Garnet Goose", GOOSE_HONEY = "Honey Goose",
        GOOSE_ORANGE = "Orange Goose", GOOSE_RUBY = "Ruby Goose", GOOSE_SAFFRON = "Saffron Goose",
        GOOSE_SUNFLOWER = "Sunflower Goose", GOOSE_TANGERINE = "Tangerine Goose", GOOSE_TEAL = "Teal Goose";

    public const string DODO_CLASSIC = "Classic Dodo", DODO_CYAN = "Cyan Dodo", DODO_EMERALD = "Emerald Dodo",
        DODO_HONEY = "Honey Dodo", DODO_TANGERINE = "Tangerine Dodo", DODO_TEAL = "Teal Dodo";

    public static Color GetTeamColor(int teamId)
    {
        switch ((EGameTeam)teamId)
        {
            case EGameTeam.Goose: return new Color(0.98f, 0.23f, 0.08f);
            case EGameTeam.Duck: return new Color(0.40f, 0.47f, 1);
            case EGameTeam.Dodo: return new Color(0.45f, 0.73f, 0.50f);
            default: return Color.white;
        }
    }

    public static string GetTranslationKeyByTeamId(int teamId) => "Teams/" + (EGameTeam)teamId;

    /// <summary>
    /// Keys of the player data a player shares as Photon custom properties.
    /// </summary>
    public static class PlayerDataKey
    {
        public const string perRoundMusicVolume = "perRoundMusicVolume";
    }
}
