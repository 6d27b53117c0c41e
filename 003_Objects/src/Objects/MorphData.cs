/*
 * Holds what is needed to show an entity as another kind: name, role label and colour, team, and
 * cosmetics. It is built either from explicit values or from a PlayableEntityInfo whose concrete
 * type must match the morph type. The info-based constructor starts every field at a neutral
 * default, fills what the matching case can read, and for bots with role data calls
 * ComputeRoleNameAndColor to turn a role into a label and a colour. Empty() gives the default
 * value that TryGenerate hands back. ComputeRoleNameColor is a separate role lookup that returns
 * hex strings instead of Color values.
 */
using System;
using System.IO;
using Managers;
using UnityEngine;

namespace Objects
{
    /// <summary>
    /// One Instance of this data holds data to morph a local or
    /// remote Entity to display as another type of entity ( goose/duck/bot/...)
    /// </summary>
    [Serializable]
    public partial struct MorphData
    {
        /// <summary>
        /// NotSet in Empty(). In the info-based constructor it chooses which case reads the info.
        /// </summary>
        public EMorphType morphType;
        /// <summary>
        /// The user id for remote players and hosts, or the id BotsManager returns for a bot's
        /// name. Null when no case fills it.
        /// </summary>
        public string morphId;
        /// <summary>
        /// Display name. The info-based constructor leaves "-1" here when no case supplies a name,
        /// and for a disguised bot it becomes "name (disguise name)".
        /// </summary>
        public string nameTag;
        /// <summary>
        /// Role or team label. Null unless a case fills it; for bots it is the role label, and for
        /// remote players and hosts it is the localized team label.
        /// </summary>
        public string roleNameTag;
        /// <summary>
        /// Color.clear until a case sets it, so an unfilled morph carries a fully transparent
        /// colour.
        /// </summary>
        public Color roleNameColor;
        /// <summary>
        /// Stored as an int. The info-based constructor starts it at (int)EGameTeam.NotSet, while
        /// Empty() uses the literal 0.
        /// </summary>
        public int teamId;
        /// <summary>
        /// Null unless a case supplies it. The Bot case sets it from GetData() whether or not the
        /// bot has playerInfo.
        /// </summary>
        public CosmeticsData cosmetics;
        /// <summary>
        /// Taken from the caller in both constructors; the info-based one does not derive it from
        /// the bot's own disguise check.
        /// </summary>
        public bool isDisguised;

        /// <summary>
        /// Copies every argument into its field without checks, so null strings and cosmetics are
        /// kept as given.
        /// </summary>
        public MorphData(
            EMorphType _morphType,
            string _morphId,
            string _nameTag,
            string _roleNameTag,
            Color _roleNameColor,
            int _teamId,
            CosmeticsData _cosmetics,
            bool _isDisguised = false)
        {
            morphType = _morphType;
            morphId = _morphId;
            nameTag = _nameTag;
            roleNameTag = _roleNameTag;
            roleNameColor = _roleNameColor;
            teamId = _teamId;
            cosmetics = _cosmetics;
            isDisguised = _isDisguised;
        }

        /// <summary>
        /// Builds morph data from entity info. Each morph type accepts one concrete info type, and
        /// a mismatched or null info leaves the defaults set below in place.
        /// </summary>
        public MorphData(
            EMorphType _morphType,
            PlayableEntityInfo _playerInfo,
            RoleType _roleToUse = RoleType.None,
            bool _isDisguised = false)
        {
            morphType = _morphType;
            isDisguised = _isDisguised;
            morphId = null;
            nameTag = null;
            EmbeddedColorCodeResolver _colorResolver =
#pragma warning disable CS0618
                EmbeddedColorCodeResolver.CreateDefault();
#pragma warning restore CS0618
            // Fallback name. It stays "-1" for LocalPlayer, NotSet and any case whose info type
            // does not match, and it is copied to nameTag after the switch.
            string _playerName = "-1";
            // Every field gets a value before the switch. A struct constructor needs this before
            // it can call an instance method, here ComputeRoleNameAndColor in the Bot case.
            teamId = (int)EGameTeam.NotSet;
            cosmetics = null;
            roleNameTag = null;
            roleNameColor = Color.clear;
            // Only RemotePlayer, Bot and Host read the info. LocalPlayer and NotSet keep the
            // defaults, and any value that is not a named member throws.
            switch (_morphType)
            {
                case EMorphType.RemotePlayer:
                    // The is-check is false for null and for other info types, so this case then
                    // keeps the defaults.
                    if (_playerInfo is PlayerDataDTO)
                    {
                        var _playableEntityInfo = (PlayerDataDTO)_playerInfo;
                        morphId = _playableEntityInfo.userId;
                        _playerName = _playableEntityInfo.playerName;
                        teamId = _playableEntityInfo.teamId;
                        // Label and colour here follow the DTO's team id, not a role, so every
                        // member of a team gets the same pair.
                        roleNameColor = (Color)GameVariables.GetTeamColor(_playableEntityInfo.teamId);
                        // The label is the team's translation key localized as game text, not a
                        // role name.
                        roleNameTag = LocaTerms.Localize(
                            GameVariables.GetTranslationKeyByTeamId(_playableEntityInfo.teamId),
                            EAppTextType.GameText);
                        cosmetics = _playableEntityInfo.cosmetics;
                    }

                    break;
                case EMorphType.Bot:
                    // Bots need an EntityInfo. Unlike the other cases, this one can fill the name
                    // and id even when the bot has no playerInfo.
                    if (_playerInfo is EntityInfo)
                    {
                        var _playableEntityInfo = (EntityInfo)_playerInfo;
                        EmbeddedColorCodeResolver _bodyColorResolver =
#pragma warning disable CS0618
                            EmbeddedColorCodeResolver.CreateDefault();
#pragma warning restore CS0618
                        // The displayed name is the raw playerName passed through Convert together
                        // with a second, freshly created resolver.
                        _playerName = _colorResolver.Convert(_bodyColorResolver, _playableEntityInfo.playerName);
                        var _playableEntityPlayerInfo = _playableEntityInfo.playerInfo;
                        // The id lookup uses the raw playerName, not the converted display name
                        // built just above.
                        morphId = BotsManager.instance.GetBotId(_playableEntityInfo.playerName);
                        // Without playerInfo only cosmetics are filled; role label, colour and
                        // team keep their defaults of null, clear and NotSet.
                        if (_playableEntityPlayerInfo != null)
                        {
                            // The out arguments are the struct's own fields, so the label and
                            // colour are written straight into roleNameTag and roleNameColor.
                            ComputeRoleNameAndColor(_playableEntityInfo.GetRoleType(),
                                out roleNameTag, out roleNameColor);
                            // Team and cosmetics come from the bot itself unless the disguise
                            // block below overrides the team.
                            teamId = (int)_playableEntityInfo.GetTeam();
                            cosmetics = _playableEntityInfo.GetData();
                            // A disguised bot keeps its own cosmetics, but its label, colour and
                            // team are replaced with those of the disguised role. Example: a bot
                            // named A disguised as B ends with the nameTag "A (B)", both parts
                            // after conversion.
                            if (_playableEntityInfo.IsPlayerDisguised())
                            {
                                EmbeddedColorCodeResolver _helmetColorResolver =
#pragma warning disable CS0618
                                    EmbeddedColorCodeResolver.CreateDefault();
#pragma warning restore CS0618
                                // The disguise name is converted the same way as the bot's own
                                // name, with its own helper resolver.
                                string _disguiseName = _colorResolver.Convert(_helmetColorResolver,
                                    _playableEntityInfo.playerDisguisedName);
                                _playerName += " (" + _disguiseName + ")";
                                ComputeRoleNameAndColor(
                                    _playableEntityInfo.playerDisguisedRole,
                                    out roleNameTag,
                                    out roleNameColor);
                                // The team follows the disguised role via RoleHandler, so it can
                                // differ from the GetTeam() value set above.
                                teamId = (int)RoleHandler.GetTeamForRole(_playableEntityInfo.playerDisguisedRole);
                            }
                        }
                        else
                        {
                            cosmetics = _playableEntityInfo.GetData();
                        }
                    }

                    break;
                case EMorphType.Host:
                    // Host info carries team and player data in separate DTOs. Team label and
                    // colour follow teamDTO.teamId, as in the RemotePlayer case.
                    if (_playerInfo is HostPlayerDataInfo)
                    {
                        var _playableEntityInfo = (HostPlayerDataInfo)_playerInfo;
                        teamId = _playableEntityInfo.teamDTO.teamId;
                        morphId = _playableEntityInfo.playerDTO.userId;
                        roleNameTag = LocaTerms.Localize(
                            GameVariables.GetTranslationKeyByTeamId(_playableEntityInfo.teamDTO.teamId),
                            EAppTextType.GameText);
                        roleNameColor = (Color)GameVariables.GetTeamColor(_playableEntityInfo.teamDTO.teamId);
                        _playerName = _playableEntityInfo.playerDTO.playerName;
                        cosmetics = _playableEntityInfo.playerDTO.cosmetics;
                    }

                    break;
                // Nothing is read for the local player; only morphType and isDisguised differ from
                // the defaults.
                case EMorphType.LocalPlayer:
                    break;
                case EMorphType.NotSet:
                    break;
                default:
                    // Reached only for values outside the declared members, for example
                    // (EMorphType)99 cast from an int.
                    throw new ArgumentOutOfRangeException(nameof(_morphType), _morphType, null);
            }

            // Assigned on every path that does not throw, overwriting the null set before the
            // switch.
            nameTag = _playerName;
        }

        /// <summary>
        /// Same defaults as the info-based constructor except teamId, which is 0 here. The
        /// initializer starts from the default struct, so listing every field only spells out the
        /// values.
        /// </summary>
        public static MorphData Empty()
        {
            return new MorphData
            {
                morphType = EMorphType.NotSet,
                morphId = null,
                nameTag = null,
                roleNameTag = null,
                roleNameColor = Color.clear,
                teamId = 0,
                cosmetics = null,
                isDisguised = false,
            };
        }

        /// <summary>
        /// Maps a role to a hex colour string with no leading '#'. Roles are grouped by fallthrough
        /// cases, and each group shares one string. The method uses no instance state.
        /// </summary>
        public string ComputeRoleNameColor(RoleType _roleType)
        {
            switch (_roleType)
            {
                // Hacker roles get their own string here, while ComputeRoleNameAndColor parses
                // GameVariables.hackerTeamColor for them instead.
                case RoleType.DuckHacker:
                    return "7DB9D0";
                case RoleType.DuckUncommonStarter:
                case RoleType.DuckRare_1:
                case RoleType.DuckRare_2:
                case RoleType.DuckCommonStarter:
                    return "2C38FF";
                // DuckCommon_50 gets its own string, matching its separate DUCK_STAINED group in
                // ComputeRoleNameAndColor.
                case RoleType.DuckCommon_50:
                    return "73BB80";
                case RoleType.DuckCommon_100:
                case RoleType.DuckCommon_350:
                case RoleType.DuckCommon_500_2:
                    return "FA4026";
                case RoleType.DuckCommon_200_2:
                case RoleType.DuckCommon_500:
                case RoleType.DuckCommon_650_2:
                    return "FA9E00";
                case RoleType.DuckCommon_200:
                case RoleType.DuckCommon_650:
                case RoleType.DuckCommon_950:
                    return "FA4026";
                case RoleType.DuckCommon_350_2:
                case RoleType.DuckCommon_700:
                case RoleType.DuckCommon_950_2:
                    return "2EBD83";
                case RoleType.DuckCommon_500_3:
                case RoleType.DuckRare_700:
                case RoleType.DuckRare_1400:
                    return "00DAD4";
                case RoleType.DuckCommon_650_3:
                case RoleType.DuckRare_1400_2:
                case RoleType.DuckRare_700_2:
                    return "00B9C9";
                case RoleType.DuckCommon_950_3:
                case RoleType.DuckGold_1500:
                case RoleType.DuckRare_1200:
                    return "FFC52D";
                case RoleType.DuckGold_2000:
                case RoleType.DuckGold_1500_2:
                case RoleType.DuckRare_1200_2:
                    return "FFB42C";
                case RoleType.DuckGold_2000_2:
                case RoleType.DuckGold_3000:
                case RoleType.DuckGold_1600:
                    return "FFA42C";
                case RoleType.DuckGold_2500:
                case RoleType.DuckGold_1600_2:
                case RoleType.DuckGold_3000_2:
                    return "FF8B2C";
                case RoleType.DuckGold_2500_2:
                case RoleType.DuckGold_1800:
                case RoleType.DuckGold_5000_2:
                    return "894056";
                case RoleType.DuckGold_3000_3:
                case RoleType.DuckGold_1800_2:
                case RoleType.DuckGold_5000:
                    return "CC394B";
                case RoleType.GooseHacker:
                    return "CD4C4A";
                // Goose groups follow the duck suffix grouping, except that GooseCommon_50 joins
                // the starter group here.
                case RoleType.GooseUncommonStarter:
                case RoleType.GooseCommonStarter:
                case RoleType.GooseRare_1:
                case RoleType.GooseRare_2:
                case RoleType.GooseCommon_50:
                    return "FF3B15";
                case RoleType.GooseCommon_100:
                case RoleType.GooseCommon_350:
                case RoleType.GooseCommon_500_2:
                    return "2C38FF";
                case RoleType.GooseCommon_200_2:
                case RoleType.GooseCommon_500:
                case RoleType.GooseCommon_650_2:
                    return "FA9E00";
                case RoleType.GooseCommon_200:
                case RoleType.GooseCommon_650:
                case RoleType.GooseCommon_950:
                    return "FA4026";
                case RoleType.GooseCommon_350_2:
                case RoleType.GooseCommon_700:
                case RoleType.GooseCommon_950_2:
                    return "2EBD83";
                case RoleType.GooseCommon_500_3:
                case RoleType.GooseRare_700:
                case RoleType.GooseRare_1400:
                    return "00DAD4";
                case RoleType.GooseCommon_650_3:
                case RoleType.GooseRare_1400_2:
                case RoleType.GooseRare_700_2:
                    return "00B9C9";
                case RoleType.GooseCommon_950_3:
                case RoleType.GooseGold_1500:
                case RoleType.GooseRare_1200:
                    return "FFC52D";
                case RoleType.GooseGold_2000:
                case RoleType.GooseGold_1500_2:
                case RoleType.GooseRare_1200_2:
                    return "FFB42C";
                case RoleType.GooseGold_2000_2:
                case RoleType.GooseGold_3000:
                case RoleType.GooseGold_1600:
                    return "FFA42C";
                case RoleType.GooseGold_2500:
                case RoleType.GooseGold_1600_2:
                case RoleType.GooseGold_3000_2:
                    return "FF8B2C";
                case RoleType.GooseGold_2500_2:
                case RoleType.GooseGold_1800:
                case RoleType.GooseGold_5000_2:
                    return "894056";
                case RoleType.GooseGold_3000_3:
                case RoleType.GooseGold_1800_2:
                case RoleType.GooseGold_5000:
                    return "CC394B";
                // Dodo groups stop at the group that ComputeRoleNameAndColor labels DODO_CYAN, so
                // any dodo role not listed reaches the default.
                case RoleType.DodoUncommonStarter:
                case RoleType.DodoCommonStarter:
                case RoleType.DodoRare_1:
                case RoleType.DodoRare_2:
                case RoleType.DodoCommon_50:
                    return "FF8F00FF";
                case RoleType.DodoCommon_100:
                case RoleType.DodoCommon_350:
                case RoleType.DodoCommon_500_2:
                    return "2C38FF";
                case RoleType.DodoCommon_200_2:
                case RoleType.DodoCommon_500:
                case RoleType.DodoCommon_650_2:
                    return "FA9E00";
                case RoleType.DodoCommon_200:
                case RoleType.DodoCommon_650:
                case RoleType.DodoCommon_950:
                    return "FA4026";
                case RoleType.DodoCommon_350_2:
                case RoleType.DodoCommon_700:
                case RoleType.DodoCommon_950_2:
                    return "2EBD83";
                case RoleType.DodoCommon_500_3:
                case RoleType.DodoRare_700:
                case RoleType.DodoRare_1400:
                    return "00DAD4";
                case RoleType.DodoCommon_650_3:
                case RoleType.DodoRare_1400_2:
                case RoleType.DodoRare_700_2:
                    return "00B9C9";
                // Any role not listed, RoleType.None included, logs an error and returns an empty
                // string.
                default:
                    Debug.LogError("Id for this role does not exist. It needs to be added. Assigning white");
                    return "";
            }
        }

        /// <summary>
        /// Maps a role to its display label and colour using the same fallthrough groups as
        /// ComputeRoleNameColor, but yields a Color directly. It writes only to its out parameters.
        /// Labels come from GameVariables constants, or from LocaTerms for the starter groups;
        /// unlisted roles get the enum name and white.
        /// </summary>
        public void ComputeRoleNameAndColor(RoleType _roleType, out string roleNameTag, out Color roleColor)
        {
            // Every branch overwrites this; it only gives the out parameter a value before the
            // switch.
            roleColor = default;
            switch (_roleType)
            {
                case RoleType.DuckHacker:
                    roleNameTag = GameVariables.HACKER;
                    // TryParseHtmlString needs the '#' prefix to read a hex string. Its bool
                    // result is ignored, so roleColor holds whatever the call writes.
                    ColorUtility.TryParseHtmlString("#" + (string)GameVariables.hackerTeamColor, out roleColor);
                    break;
                case RoleType.DuckUncommonStarter:
                case RoleType.DuckRare_1:
                case RoleType.DuckRare_2:
                case RoleType.DuckCommonStarter:
                    roleNameTag = LocaTerms.DuckBaseName();
                    roleColor = new Color(0.40f, 0.47f, 1, 1);
                    break;
                // DuckCommon_50 forms its own group with its own label, unlike GooseCommon_50 and
                // DodoCommon_50, which join the starter groups.
                case RoleType.DuckCommon_50:
                    roleNameTag = GameVariables.DUCK_STAINED;
                    roleColor = new Color(0.45f, 0.73f, 0.50f, 1);
                    break;
                case RoleType.DuckCommon_100:
                case RoleType.DuckCommon_350:
                case RoleType.DuckCommon_500_2:
                    roleNameTag = GameVariables.DUCK_CRIMSON;
                    roleColor = new Color(0.98f, 0.25f, 0.14f, 1);
                    break;
                case RoleType.DuckCommon_200_2:
                case RoleType.DuckCommon_500:
                case RoleType.DuckCommon_650_2:
                    roleNameTag = GameVariables.DUCK_GOLDEN;
                    roleColor = new Color(0.98f, 0.62f, 0f, 1);
                    break;
                case RoleType.DuckCommon_200:
                case RoleType.DuckCommon_650:
                case RoleType.DuckCommon_950:
                    roleNameTag = GameVariables.DUCK_TANGERINE;
                    roleColor = new Color(0.98f, 0.25f, 0.14f, 1);
                    break;
                case RoleType.DuckCommon_350_2:
                case RoleType.DuckCommon_700:
                case RoleType.DuckCommon_950_2:
                    roleNameTag = GameVariables.DUCK_EMERALD;
                    roleColor = new Color(0.18f, 0.74f, 0.51f, 1);
                    break;
                case RoleType.DuckCommon_500_3:
                case RoleType.DuckRare_700:
                case RoleType.DuckRare_1400:
                    roleNameTag = GameVariables.DUCK_TEAL;
                    roleColor = new Color(0, 0.85f, 0.83f, 1);
                    break;
                case RoleType.DuckCommon_650_3:
                case RoleType.DuckRare_1400_2:
                case RoleType.DuckRare_700_2:
                    roleNameTag = GameVariables.DUCK_CYAN;
                    roleColor = new Color(0, 0.72f, 0.78f, 1);
                    break;
                case RoleType.DuckCommon_950_3:
                case RoleType.DuckGold_1500:
                case RoleType.DuckRare_1200:
                    roleNameTag = GameVariables.DUCK_AMBER;
                    roleColor = new Color(1, 0.77f, 0.18f, 1);
                    break;
                case RoleType.DuckGold_2000:
                case RoleType.DuckGold_1500_2:
                case RoleType.DuckRare_1200_2:
                    roleNameTag = GameVariables.DUCK_ORANGE;
                    roleColor = new Color(1, 0.70f, 0.17f, 1);
                    break;
                case RoleType.DuckGold_2000_2:
                case RoleType.DuckGold_3000:
                case RoleType.DuckGold_1600:
                    roleNameTag = GameVariables.DUCK_GOLDENROD;
                    roleColor = new Color(1, 0.64f, 0.17f, 1);
                    break;
                case RoleType.DuckGold_2500:
                case RoleType.DuckGold_1600_2:
                case RoleType.DuckGold_3000_2:
                    roleNameTag = GameVariables.DUCK_SAFFRON;
                    roleColor = new Color(1, 0.40f, 0, 1);
                    break;
                case RoleType.DuckGold_2500_2:
                case RoleType.DuckGold_1800:
                case RoleType.DuckGold_5000_2:
                    roleNameTag = GameVariables.DUCK_GARNET;
                    roleColor = new Color(0.54f, 0.26f, 0.34f, 1);
                    break;
                case RoleType.DuckGold_3000_3:
                case RoleType.DuckGold_1800_2:
                case RoleType.DuckGold_5000:
                    roleNameTag = GameVariables.DUCK_RUBY;
                    roleColor = new Color(0.80f, 0.22f, 0.29f, 1);
                    break;
                case RoleType.GooseHacker:
                    roleNameTag = GameVariables.HACKER;
                    ColorUtility.TryParseHtmlString("#" + (string)GameVariables.hackerTeamColor, out roleColor);
                    break;
                case RoleType.GooseUncommonStarter:
                case RoleType.GooseCommonStarter:
                case RoleType.GooseRare_1:
                case RoleType.GooseRare_2:
                // GooseCommon_50 belongs to the starter group here, so it gets the base goose
                // name.
                case RoleType.GooseCommon_50:
                    roleNameTag = LocaTerms.GooseBaseName();
                    // The three-argument Color constructor sets alpha to 1, matching the
                    // four-argument calls in the other groups.
                    roleColor = new Color(0.98f, 0.23f, 0.08f);
                    break;
                case RoleType.GooseCommon_100:
                case RoleType.GooseCommon_350:
                case RoleType.GooseCommon_500_2:
                    roleNameTag = GameVariables.GOOSE_CLASSIC;
                    roleColor = new Color(0.40f, 0.47f, 1);
                    break;
                case RoleType.GooseCommon_200_2:
                case RoleType.GooseCommon_500:
                case RoleType.GooseCommon_650_2:
                    roleNameTag = GameVariables.GOOSE_HONEY;
                    roleColor = new Color(0.98f, 0.62f, 0);
                    break;
                case RoleType.GooseCommon_200:
                case RoleType.GooseCommon_650:
                case RoleType.GooseCommon_950:
                    roleNameTag = GameVariables.GOOSE_TANGERINE;
                    roleColor = new Color(0.98f, 0.21f, 0.15f, 1);
                    break;
                case RoleType.GooseCommon_350_2:
                case RoleType.GooseCommon_700:
                case RoleType.GooseCommon_950_2:
                    roleNameTag = GameVariables.GOOSE_EMERALD;
                    roleColor = new Color(0.18f, 0.74f, 0.51f, 1);
                    break;
                case RoleType.GooseCommon_500_3:
                case RoleType.GooseRare_700:
                case RoleType.GooseRare_1400:
                    roleNameTag = GameVariables.GOOSE_TEAL;
                    roleColor = new Color(0, 0.85f, 0.83f, 1);
                    break;
                case RoleType.GooseCommon_650_3:
                case RoleType.GooseRare_1400_2:
                case RoleType.GooseRare_700_2:
                    roleNameTag = GameVariables.GOOSE_CYAN;
                    roleColor = new Color(0, 0.72f, 0.78f, 1);
                    break;
                case RoleType.GooseCommon_950_3:
                case RoleType.GooseGold_1500:
                case RoleType.GooseRare_1200:
                    roleNameTag = GameVariables.GOOSE_AMBER;
                    roleColor = new Color(1, 0.77f, 0.18f, 1);
                    break;
                case RoleType.GooseGold_2000:
                case RoleType.GooseGold_1500_2:
                case RoleType.GooseRare_1200_2:
                    roleNameTag = GameVariables.GOOSE_ORANGE;
                    roleColor = new Color(1, 0.70f, 0.17f, 1);
                    break;
                case RoleType.GooseGold_2000_2:
                case RoleType.GooseGold_3000:
                case RoleType.GooseGold_1600:
                    roleNameTag = GameVariables.GOOSE_SUNFLOWER;
                    roleColor = new Color(1, 0.64f, 0.17f, 1);
                    break;
                case RoleType.GooseGold_2500:
                case RoleType.GooseGold_1600_2:
                case RoleType.GooseGold_3000_2:
                    roleNameTag = GameVariables.GOOSE_SAFFRON;
                    roleColor = new Color(1, 0.40f, 0, 1);
                    break;
                case RoleType.GooseGold_2500_2:
                case RoleType.GooseGold_1800:
                case RoleType.GooseGold_5000_2:
                    roleNameTag = GameVariables.GOOSE_GARNET;
                    roleColor = new Color(0.54f, 0.26f, 0.34f, 1);
                    break;
                case RoleType.GooseGold_3000_3:
                case RoleType.GooseGold_1800_2:
                case RoleType.GooseGold_5000:
                    roleNameTag = GameVariables.GOOSE_RUBY;
                    roleColor = new Color(0.80f, 0.22f, 0.29f, 1);
                    break;
                // Only the dodo starter, common and lower rare groups are listed; other dodo roles
                // fall through to the default.
                case RoleType.DodoUncommonStarter:
                case RoleType.DodoCommonStarter:
                case RoleType.DodoRare_1:
                case RoleType.DodoRare_2:
                case RoleType.DodoCommon_50:
                    roleNameTag = LocaTerms.DodoBaseName();
                    roleColor = new Color(0.35f, 0.10f, 0.98f, 1);
                    break;
                case RoleType.DodoCommon_100:
                case RoleType.DodoCommon_350:
                case RoleType.DodoCommon_500_2:
                    roleNameTag = GameVariables.DODO_CLASSIC;
                    roleColor = new Color(0.40f, 0.47f, 1);
                    break;
                case RoleType.DodoCommon_200_2:
                case RoleType.DodoCommon_500:
                case RoleType.DodoCommon_650_2:
                    roleNameTag = GameVariables.DODO_HONEY;
                    roleColor = new Color(0.98f, 0.62f, 0);
                    break;
                case RoleType.DodoCommon_200:
                case RoleType.DodoCommon_650:
                case RoleType.DodoCommon_950:
                    roleNameTag = GameVariables.DODO_TANGERINE;
                    roleColor = new Color(0.98f, 0.21f, 0.15f, 1);
                    break;
                case RoleType.DodoCommon_350_2:
                case RoleType.DodoCommon_700:
                case RoleType.DodoCommon_950_2:
                    roleNameTag = GameVariables.DODO_EMERALD;
                    roleColor = new Color(0.18f, 0.74f, 0.51f, 1);
                    break;
                case RoleType.DodoCommon_500_3:
                case RoleType.DodoRare_700:
                case RoleType.DodoRare_1400:
                    roleNameTag = GameVariables.DODO_TEAL;
                    roleColor = new Color(0, 0.85f, 0.83f, 1);
                    break;
                case RoleType.DodoCommon_650_3:
                case RoleType.DodoRare_1400_2:
                case RoleType.DodoRare_700_2:
                    roleNameTag = GameVariables.DODO_CYAN;
                    roleColor = new Color(0, 0.72f, 0.78f, 1);
                    break;
                // The enum's name becomes the label, so an unlisted role still shows text; for
                // example, RoleType.None gives "None" in white.
                default:
                    Debug.LogError("This role does not exist. Assigning " + _roleType +
                                   " as Role and White as Colour");
                    roleNameTag = _roleType.ToString();
                    roleColor = Color.white;
                    break;
            }
        }

        /// <summary>
        /// Generates morph data for the given target.
        /// </summary>
        /// <param name="_morphType">What type of morph this is</param>
        /// <param name="_morphTargetId">Id the data is generated from - e.g. userId,petId,weaponId,...</param>
        /// <param name="_additionalData">Additional data stored with the morph data entry.</param>
        /// <param name="_result">Generated morph data</param>
        public static bool TryGenerate(
            EMorphType _morphType,
            string _morphTargetId,
            short _additionalData,
            out MorphData _result)
        {
            // The out value is set first, so every caller receives the Empty() value with the
            // NotSet morph type.
            _result = Empty();
            // The using declaration disposes the stream when the method returns. 1024 is only the
            // starting capacity, since a MemoryStream grows as needed.
            using var _stream = new MemoryStream(1024);
            // Writes the type, target id and additional data, in that order. Stream has no such
            // methods of its own, so these are extension methods.
            _stream.WriteInt32((int)_morphType);
            _stream.WriteString(_morphTargetId);
            _stream.WriteInt16(_additionalData);
            // Returns true on every path where the writes above do not throw.
            return true;
        }
    }
}
