using Managers;
using System.Collections.Generic;
using System.Linq;
using Handlers.SettingsHandler;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

public partial class BannedDraftRolesHandler : SettingObjectHandler
{
    public Dictionary<RoleType, DraftBanRoleHandler> draftBanRoles = new();

    [Header("Banned Role Prefab")] [SerializeField]
    private Transform draftBanRolesContent;

    [SerializeField] private DraftBanRoleHandler draftBanRolePrefab;
    [SerializeField] private Sprite[] specialRoleSprites;
    [SerializeField] private Sprite[] starSprites;

    [Header("UI")] [SerializeField] private TMPro.TMP_Text counter;
    /// <summary>
    /// Maximum number of bans allowed.
    /// </summary>
    private int internalMaxBans;

    public List<RoleSquareSettingsHandler> allBannedRoles;

    public void Initialize(RoleType[] roleTypes)
    {

        foreach (var roleType in roleTypes)
        {
            DraftBanRoleHandler draftedObject = SpawnDraftRole(roleType);
        }

        allBannedRoles = GetComponentsInChildren<RoleSquareSettingsHandler>(true).ToList();
    }

    /// <summary>
    /// Spawning a banned object handler prefab into the banned roles.
    /// </summary>
    private DraftBanRoleHandler SpawnDraftRole(RoleType type)
    {
        switch (draftBanRolesContent)
        {
            case null:
                Debug.LogWarning("Found no parent for spawning role");
                break;
        }

        // create draft role prefab.
        DraftBanRoleHandler instance = Instantiate(draftBanRolePrefab, draftBanRolesContent);

        RoleSquareHandler settingRoleHandler = instance.roleSquareHandler;
        settingRoleHandler.specialRoleSprite = specialRoleSprites;
        settingRoleHandler.starSprites = starSprites;
        settingRoleHandler.initialized = false;

        RoleSquareSettingsHandler settingHandler = instance.roleSquareSettingsHandler;
        settingHandler.initialized = false;

        // set role type
        settingRoleHandler.SetRoleType(type);

        instance.name = type.ToString();

        // hide additional buttons
        settingHandler.SetAdditionalButtonsEnabled(false);

        settingRoleHandler.UpdateSquareStyle(SingletonComponent<Datacase>.instance.commands.gameMode);

        settingHandler.Start();
        settingRoleHandler.Initialize();

        instance.Initialize(this);

        instance.roleSquareHandler.initialized = true;

        draftBanRoles.Add(type, instance);

        instance.transform.localScale = Vector3.one;

        return instance;
    }

    // set interactable on all roles, per case
    public void SetInteractableForAllRoles(bool enabled)
    {
        // Set interactable based on whether the client is a streamer
        var localPlayerNetworking = FindObjectOfType<LocalPlayerNetworking>();
        var localPlayerView = localPlayerNetworking.GetComponent<PhotonView>();
        var isStreamer = localPlayerView.Owner.GetStreamer();

        // streamers are always allowed to set their bans. override to true.
        if (isStreamer.Item1 == true)
            enabled = true;

        // set the settings depending on if you are host or not.
        foreach (var roleSquareSettingsHandler in allBannedRoles)
        {
            roleSquareSettingsHandler.settingsRef.settingTypes.SetActive(enabled);
            roleSquareSettingsHandler.settingsRef.settingTypesButton.SetActive(enabled);
            roleSquareSettingsHandler.settingsRef.button.interactable = enabled;
            roleSquareSettingsHandler.settingsRef.button.GetComponent<Image>().raycastTarget = enabled;
        }
    }

    public void SendSetting(RoleType type, bool banStaus)
    {
        if (CreateRoomHandler.instance)
        {
            CreateRoomHandler.instance.customMatchSettings.roleBanSettingsPreset.Clear();
            var currentSettings = ConvertRoleBanSettingsToPreset(EGameMode.Draft);

            foreach (var setting in currentSettings)
            {
                CreateRoomHandler.instance.customMatchSettings.roleBanSettingsPreset.Add(setting.Key, setting.Value);
            }
        }
        else
        {
            int amountOfBans = GetCurrentAmountOfBans();

            // store new value
            switch (draftBanRoles[type].GetValue())
            {
                case false when amountOfBans >= internalMaxBans:
                case true when amountOfBans <= internalMaxBans:
                    return;
                default:

                {
                    draftBanRoles[type].SetValue(banStaus, false);

                    // set up information to send over
                    short[] shortArray = new short[draftBanRoles.Count];
                    bool[] boolArray = new bool[draftBanRoles.Count];

                    int i = 0;
                    foreach (var role in draftBanRoles)
                    {
                        shortArray[i] = (short)role.Key;
                        boolArray[i] = role.Value.GetValue();
                        i++;
                    }

                    SendRoleBanSettings(shortArray, boolArray);

                    break;
                }
            }

        }
    }

    private void SendRoleBanSettings(short[] roles, bool[] bans)
    {
        RPCBufferHolder.instance.SetDraftBanSettings(LocalPlayerNetworking.instance.photonView.Owner.NickName, roles, bans);
    }

    public void SetBanRoleStatus(int maxBans, short[] roles, bool[] bans)
    {
        this.internalMaxBans = maxBans;
        switch (counter)
        {
            case not null:
                counter.SetText(bans.Count(x => x).ToString());
                break;
        }

        for (var i = 0; i < roles.Length; i++)
        {
            SetBanRoleStatus((RoleType)roles[i], bans[i]);
        }
    }
    private void SetBanRoleStatus(RoleType type, bool banStatus)
    {
        switch (draftBanRoles.ContainsKey(type))
        {
            case false:
#if UNITY_EDITOR
                    Debug.LogError("DraftBooleanHandler: cannot find " + type);
#endif
                return;
            default:
                DraftBanRoleHandler draftBanRoleHandler = draftBanRoles[type];
                switch (draftBanRoleHandler)
                {
                    case not null:
                        draftBanRoleHandler.SetValue(banStatus, false);
                        break;
                }

                break;
        }
    }

    private int GetCurrentAmountOfBans()
    {
        var currentBans = 0;

        foreach (var draftRoles in draftBanRoles.Values)
        {
            switch (draftRoles.GetValue())
            {
                case true:
                    currentBans++;
                    break;
            }
        }

        return currentBans;
    }

    public Dictionary<string, bool> ConvertRoleBanSettingsToPreset(EGameMode gameMode)
    {
        Dictionary<string, bool> newPresetSettings = new Dictionary<string, bool>();

        string gameModeString = gameMode.ToString();
        newPresetSettings.Add(gameModeString, EGameMode.Draft == gameMode);

        foreach (var item in draftBanRoles)
        {
            var draftRole = item.Value;

            var roleName = draftRole.name;

            switch (draftRole.GetValue())
            {
                case true when !newPresetSettings.ContainsKey(roleName):
                    newPresetSettings.Add(roleName, true);
                    break;
                case false when !newPresetSettings.ContainsKey(roleName):
                    newPresetSettings.Add(roleName, false);
                    break;
                case true:
                    newPresetSettings[roleName] = true;
                    break;
                default:
                    newPresetSettings[roleName] = false;
                    break;
            }
        }

        return newPresetSettings;
    }

    public void ConvertPresetToRoleBanSettings(Dictionary<string, bool> roleBanSettings)
    {
        foreach (var setting in roleBanSettings)
        {
            bool didParse = System.Enum.TryParse(setting.Key, out EGameMode mode);
            bool didParseRole = System.Enum.TryParse(setting.Key, out RoleType roleType);

            switch (didParse)
            {
                case true:
                    switch (gameObject.tag)
                    {
                        case "GameMode":
                        {
                            if (Datacase.instance.customMatchCommands.gameMode == mode)
                            { 
                                SingletonComponent<Datacase>.instance.commands.gameMode = mode;
                            }
                            continue;
                        }
                    }

                    continue;
            }

            switch (didParseRole)
            {
                case true:
                    draftBanRoles[roleType]
                        .SetValue(setting.Value, false);
                    break;
                default:
                {
                    var objectHandler = GameObject.Find(setting.Key);
                    RoleSquareSettingsHandler roleSquareSettingsHandler =
                        objectHandler.transform.GetComponentInChildren<RoleSquareSettingsHandler>();
                    roleSquareSettingsHandler.CreateList(gameObject.tag, setting.Value);

                    break;
                }
            }
        }
    }

    /// <summary>
    /// Grab all gamepad navigation helpers for ordering
    /// </summary>
    public List<GamepadNavigationHelper> GetBanRoleGamepadHelpers()
    {
        List<GamepadNavigationHelper> allBanRoleHelpers = new();

        foreach (var draftBanRoleHandler in draftBanRoles)
        {
            var index = allBanRoleHelpers.Count;

            switch (draftBanRoleHandler.Value.gameObject)
            {
                case not null:
                    switch (draftBanRoleHandler.Value.gameObject.GetComponent<GamepadNavigationHelper>())
                    {
                        case not null:
                            draftBanRoleHandler.Value.gameObject.GetComponent<GamepadNavigationHelper>()
                                .InitializeManual(index + 1, LocalizationManager.instance.GetTranslatedString("Roles",  EnumKeyToReadableKey.GetNameAsKey(draftBanRoleHandler.Key)));
                            
                            // add to list, used for ordering.
                            allBanRoleHelpers.Add(draftBanRoleHandler.Value.gameObject
                                .GetComponent<GamepadNavigationHelper>());

                            break;
                        default:
                            Debug.LogError(
                                $"GamepadNavigationHelper not found for banned role {draftBanRoleHandler.Key}");
                            break;
                    }

                    break;
            }
        }

        return allBanRoleHelpers;
    }
}
