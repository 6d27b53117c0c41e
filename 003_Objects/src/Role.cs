/*
 * Builds the role-info UI: a show/hide toggle for a random-role element, a single ability row with
 * an icon and text, and a panel that fills itself with such rows for a chosen role. SetRole picks
 * a localized name key and an ability list. SetInfo rebuilds the rows by destroying the ones it
 * spawned earlier. The panel reports opening and closing through two optional callbacks.
 */
using Managers.GameManagers;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Handlers.GameHandlers.VotingHandlers;
using System;

public class RandomRoleHandler : MonoBehaviour
{
    private bool hidden;

    public Image highlight;
    public Button fakeButton;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

public partial class RoleAbilityInfoHandler : MonoBehaviour
{
    public Image icon;
    public TextMeshProUGUI description;
    public Image highlight;

    public void SetInfo(Sprite iconSprite, string text)
    {
        icon.sprite = iconSprite;
        description.text = text;
    }
}

public class RoleAbilityInfoPanel : MonoBehaviour
{
    public RoleAbilityInfoHandler infoPrefab;
    public Transform infoParent;
    public TextMeshProUGUI roleNameText;

    private RoleType roleType;
    private RoleAbilityInfoHandler baseInfoHandler;
    /// <summary>
    /// Rows this panel created, so the next SetInfo call destroys exactly these and leaves the
    /// prefab and any other children alone.
    /// </summary>
    private List<RoleAbilityInfoHandler> spawnedInfoList = new List<RoleAbilityInfoHandler>();

    public Action OnOpen;
    public Action OnClose;

    public void SetRole(RoleType roleType, Sprite icon)
    {
        this.roleType = roleType;

        string localizedRoleNameKey = "";

        // Each role maps to a name key and an ability list. AssassinDuo reuses the goose
        // entries and adds the first assassin ability.
        if (roleType == RoleType.Goose)
        {
            localizedRoleNameKey = "ui_infopanel_66_grole";

            SetInfo(GameManager.gooseRoleInfo);
        }
        else if (roleType == RoleType.Assassin)
        {
            localizedRoleNameKey = "ui_infopanel_65_hrole";

            SetInfo(GameManager.assassinRoleInfo);
        }
        else if (roleType == RoleType.AssassinDuo)
        {
            localizedRoleNameKey = "ui_infopanel_66_grole";

            SetInfo(GameManager.gooseRoleInfo);

            // The prefab is set up before cloning, so the copy carries the given icon and the
            // first assassin ability's description. This row is added after SetInfo above, so that
            // call's cleanup does not remove it.
            infoPrefab.SetInfo(icon, GameManager.assassinRoleInfo[0].description);
            RoleAbilityInfoHandler spawnedInfoHandler = Instantiate(infoPrefab, infoParent);
            spawnedInfoList.Add(spawnedInfoHandler);
        }
        else
        {
            // Other roles get no ability rows, and the name key stays blank for the lookups below.
            SetInfo(null);
        }

        roleNameText.text = Localization.Get(localizedRoleNameKey).ToUpper();

        // The base row shows the given icon with the role name in its localized case, while the
        // header above is upper-cased.
        baseInfoHandler.SetInfo(icon, Localization.Get(localizedRoleNameKey));
    }

    /// <summary>
    /// Destroys every row from the previous call, then spawns one row per entry after the first.
    /// For example, three entries give two rows, and null gives none.
    /// </summary>
    public void SetInfo(RoleAbilityInfo[] roleAbilityInfos)
    {
        foreach (RoleAbilityInfoHandler infoHandler in spawnedInfoList)
        {
            Destroy(infoHandler.gameObject);
        }

        spawnedInfoList.Clear();

        if (roleAbilityInfos != null)
        {
            for (int i = 0; i < roleAbilityInfos.Length; i++)
            {
                if (i == 0) // Ignore the default ability, as the default ability entry will be used to keep the original position relative to the native Grid Layout Group implementation, instead of polluting it with our own explicit reference points.
                    continue;

                RoleAbilityInfoHandler spawnedInfoHandler = Instantiate(infoPrefab, infoParent);
                spawnedInfoHandler.SetInfo(roleAbilityInfos[i].icon, Localization.Get(roleAbilityInfos[i].descriptionKey));
                spawnedInfoList.Add(spawnedInfoHandler);
            }
        }
    }

    public void OnEnable()
    {
        OnOpen?.Invoke();
    }

    public void ClosePanel()
    {
        // Deactivating first means IsOpen already reports false when OnClose listeners run.
        gameObject.SetActive(false);
        OnClose?.Invoke();
    }

    public bool IsOpen()
    {
        // activeSelf reads only this object's own flag, so the panel counts as open even while a
        // parent is inactive.
        return gameObject.activeSelf;
    }
}
