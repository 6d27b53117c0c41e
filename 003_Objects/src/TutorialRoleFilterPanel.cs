/*
 * Lets the player narrow the tutorial list by role, difficulty and map. InitializeFilter copies
 * the handler's current menu settings into the selection lists and toggle states, and it rebuilds
 * one map button per mapsData entry. The Select*Option callbacks then keep the lists sorted and
 * free of duplicates, and ApplyFilter hands them back to the handler. currentIndex is shared by
 * FixedUpdate, IncreaseTab and the navigation code, which all act on the tab it names. The lists
 * are null until InitializeFilter runs, so it must come before any Select*Option,
 * UnSelectAllOptions or ApplyFilter call.
 */
using System.Collections;
using System.Collections.Generic;
using Handlers.LobbyHandlers;
using Handlers.MenuSceneHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Filter panel with three tabs (roles, difficulties, maps). It keeps sorted lists of selected ids
/// that ApplyFilter passes to the tutorial handler. Tab index 2 maps to subPanels[2] in OpenPanel,
/// and IncreaseTab indexes subPanels and indicators by the tab index, so both arrays must be as
/// long as tabs.
/// </summary>
public class TutorialRoleFilterPanel : MonoBehaviour {
    [SerializeField] TutorialHandler handler;

    [Header("Tabs")]
    [SerializeField] GameObject[] tabs;
    [SerializeField] GameObject[] subPanels;
    [SerializeField] GameObject[] indicators;

    [Header("Role Filter")]
    [SerializeField] RoleOptionHandler[] roleOptions;
    [SerializeField] DifficultyOptionHandler[] difficulityOptions;

    [Header("Map Filter")]
    [SerializeField] MapsData mapsData;
    [SerializeField] Transform contentHolder;
    [SerializeField] MapOptionHandler mapOptionPrefab;
    [SerializeField] MapOptionHandler[] mapOptions;

    [Header("Gamepad")]
    [SerializeField] GamepadNavHelper gamepadNavHelper;
    [SerializeField] ModularUIButtonHandler applyModularButton;
    [SerializeField] ModularUIButtonHandler resetAllModularButton;

    List<int> selectedRoles;
    List<int> selectedDifficulties;
    List<int> selectedMaps;
    /// <summary>
    /// Index of the open tab; IncreaseTab keeps it between 0 and tabs.Length - 1.
    /// </summary>
    int currentIndex = 0;
    public void InitializeFilter() {
        // Get Tutorial Menu Settings
        TutorialMenu.MenuData menuData = handler.GetTutorialMenuSettings();

        // Clear Duplicate Map Options
        for (int i = 1; i < contentHolder.childCount; i++) {
            Destroy(contentHolder.GetChild(i).gameObject);
        }

        // Clear Map Options List
        List<MapOptionHandler> newMapOptions = new List<MapOptionHandler>();

        // Clear Selected Options
        selectedRoles = new List<int>();
        selectedDifficulties = new List<int>();
        selectedMaps = new List<int>();

        // Select Role Filter Options
        foreach (RoleOptionHandler roleOption in roleOptions) {
            bool optionFound = false;

            // A role option is on only if its id appears in enabledMonsters; the break stops at
            // the first match, so each option adds its id once.
            for (int i = 0; i < menuData.enabledMonsters.Length; i++) {
                if(menuData.enabledMonsters[i] == roleOption.GetRoleID()) {
                    roleOption.SelectOption(true);

                    selectedRoles.Add(roleOption.GetRoleID());

                    optionFound = true;
                    break;
                }
            }

            if(!optionFound) {
                roleOption.SelectOption(false);
            }
        }

        // Select Difficulty Filter
        foreach (DifficultyOptionHandler difficultyOption in difficulityOptions) {
            bool optionFound = false;

            // Same matching for difficulties against enabledDifficulties.
            for (int i = 0; i < menuData.enabledDifficulties.Length; i++) {
                if(menuData.enabledDifficulties[i] == difficultyOption.GetDifficultyID()) {
                    difficultyOption.SelectOption(true);

                    selectedDifficulties.Add(difficultyOption.GetDifficultyID());

                    optionFound = true;
                    break;
                }
            }

            if(!optionFound) {
                difficultyOption.SelectOption(false);
            }
        }

        // Sort Selected Options
        selectedRoles.Sort();
        selectedDifficulties.Sort();

        // Select Map Filter Options
        for (int i = 0; i < mapsData.mapOptionsData.Length; i++) {
            // One button per map data entry; the array index i is the map id given to
            // SetupMapOption and later used by ApplyFilter to index mapsData.
            MapOptionHandler newOption = Instantiate(mapOptionPrefab, contentHolder);

            newOption.transform.localPosition = Vector3.zero;
            newOption.transform.localScale = Vector3.one;
            newOption.SetupMapOption(i, mapsData.mapOptionsData[i].mapName, mapsData.mapOptionsData[i].mapSprite, mapsData.mapOptionsData[i].mapImages, this);

            bool optionFound = false;

            // The while body runs once and ends at the final break; the inner break only leaves
            // the for loop over enabledStages.
            while(true) {
                for (int j = 0; j < menuData.enabledStages.Length; j++) {
                    // A map counts as selected if any enabled stage has its id, whatever areas
                    // that stage enables.
                    if(menuData.enabledStages[j].mapID == i) {
                        newOption.SelectOption(true);

                        selectedMaps.Add(i);

                        optionFound = true;
                        break;
                    }
                }

                if(!optionFound) {
                    newOption.SelectOption(false);
                }

                break;
            }

            newMapOptions.Add(newOption);
        }

        // Replacing the array makes UnSelectAllOptions act on the new buttons, not the destroyed
        // ones.
        mapOptions = newMapOptions.ToArray();

        // Sort Maps
        selectedMaps.Sort();

        // Clear Indices Properly
        for (int i = 0; i < tabs.Length; i++) {
            // All tabs are cleared without firing listeners, then only tab 0 is turned on, so the
            // panel starts on the role tab with every sub panel hidden.
            tabs[i].GetComponent<Toggle>().SetIsOnWithoutNotify(false);
        }

        // Fixed indexes 0 to 2 here need at least three sub panels and three indicators.
        subPanels[0].SetActive(false);
        subPanels[1].SetActive(false);
        subPanels[2].SetActive(false);

        subPanels[0].GetComponent<CanvasGroup>().alpha = 0;
        subPanels[0].GetComponent<CanvasGroup>().interactable = false;

        subPanels[1].GetComponent<CanvasGroup>().alpha = 0;
        subPanels[1].GetComponent<CanvasGroup>().interactable = false;

        subPanels[2].GetComponent<CanvasGroup>().alpha = 0;
        subPanels[2].GetComponent<CanvasGroup>().interactable = false;

        tabs[0].GetComponent<Toggle>().SetIsOnWithoutNotify(true);

        // Set Indicator Active
        indicators[0].SetActive(true);
        indicators[1].SetActive(false);
        indicators[2].SetActive(false);

        currentIndex = 0;

        // Gamepad navigation is built only while gamepadNavHelper holds the active input claim.
        if(!UniversalInputHelpers.GetActiveInputClaimer(gamepadNavHelper)) {
            return;
        }

        StartCoroutine(C_SetupNavigationForCurrentTab());
    }

    public void OpenPanel() {
        GetComponent<TweenHandler>().SetActive(true);

        // In local game mode only the map filter can be used: the role and difficulty tabs are
        // locked, and the map tab, panel and indicator are shown with currentIndex set to 2.
        if(handler.GetCurrentGameMode() == (int)BoardHandler.GameMode.Local) {
            tabs[0].GetComponent<Toggle>().interactable = false;
            tabs[1].GetComponent<Toggle>().interactable = false;

            // Select Map Filter
            tabs[2].GetComponent<Toggle>().SetIsOnWithoutNotify(true);

            subPanels[2].SetActive(true);

            subPanels[2].GetComponent<CanvasGroup>().alpha = 1;
            subPanels[2].GetComponent<CanvasGroup>().interactable = true;

            // Set Indicator Active
            indicators[0].SetActive(false);
            indicators[1].SetActive(false);
            indicators[2].SetActive(true);

            currentIndex = 2;

            if(!UniversalInputHelpers.GetActiveInputClaimer(gamepadNavHelper)) {
                return;
            }

            StartCoroutine(C_SetupNavigationForCurrentTab());
        } else {
            // In other modes only the two tab toggles are unlocked; the tab state set by
            // InitializeFilter is left as it is.
            tabs[0].GetComponent<Toggle>().interactable = true;
            tabs[1].GetComponent<Toggle>().interactable = true;
        }
    }

    public void ClosePanel() {
        // Only sub panels 0 and 1 are faded and deactivated here.
        subPanels[0].GetComponent<CanvasGroup>().alpha = 0;
        subPanels[0].GetComponent<CanvasGroup>().interactable = false;

        subPanels[1].GetComponent<CanvasGroup>().alpha = 0;
        subPanels[1].GetComponent<CanvasGroup>().interactable = false;

        subPanels[0].SetActive(false);
        subPanels[1].SetActive(false);

        GetComponent<TweenHandler>().SetClose();
        // Tabs 0 and 1 stay non-interactable until OpenPanel unlocks them outside local mode.
        tabs[0].GetComponent<Toggle>().interactable = false;
        tabs[1].GetComponent<Toggle>().interactable = false;

        // Set All Indices To False
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].GetComponent<Toggle>().SetIsOnWithoutNotify(false);
        }
    }

    /// <summary>
    /// Shows or hides a sub panel through alpha and interactable. On keyboard and mouse, turning on
    /// the toggle named Tab - Maps selects the first map button, child 1 of contentHolder.
    /// </summary>
    public void SetPanelOn(CanvasGroup canvasGroup, bool isOn, Toggle toggle) {
        if (isOn) {
            canvasGroup.alpha = 1;
            canvasGroup.interactable = true;
            switch (UniversalInputHelpers.GetInputDevice()) {
                case InputDevice.KeyboardMouse:
                    if (toggle.name == "Tab - Maps") {
                        contentHolder.GetChild(1).GetComponent<Button>().Select();
                    }
                    break;
            }
        } else {
            canvasGroup.alpha = 0;
            canvasGroup.interactable = false;
        }
        // The toggle is made non-interactable whether the panel was turned on or off.
        toggle.interactable = false;
    }

    void FixedUpdate() {
        // Runs each physics step and forces the current tab's toggle back on without notifying
        // listeners, so a click cannot leave it off.
        tabs[currentIndex].GetComponent<Toggle>().SetIsOnWithoutNotify(true);
    }

    /// <summary>
    /// Deselects every option and empties the lists. The handler keeps its old settings until
    /// ApplyFilter runs.
    /// </summary>
    public void UnSelectAllOptions() {
        for (int i = 0; i < roleOptions.Length; i++) {
            roleOptions[i].SelectOption(false);
        }

        for (int i = 0; i < difficulityOptions.Length; i++) {
            difficulityOptions[i].SelectOption(false);
        }

        for (int i = 0; i < mapOptions.Length; i++) {
            mapOptions[i].SelectOption(false);
        }

        selectedRoles.Clear();
        selectedDifficulties.Clear();
        selectedMaps.Clear();

        if(!UniversalInputHelpers.GetActiveInputClaimer(gamepadNavHelper)) {
            return;
        }

        // Navigation is switched off first; the coroutine rebuilds it and switches it back on.
        SetupGamepadNavigation(false);
        StartCoroutine(C_SetupNavigationForCurrentTab());
    }

    public void SelectRoleOption(RoleOptionHandler roleOption, bool isOn) {
        if (isOn) {
            // The Contains check keeps ids unique, so switching an option on twice adds it once,
            // and switching off an absent id does nothing.
            if(!selectedRoles.Contains(roleOption.GetRoleID())) {
                selectedRoles.Add(roleOption.GetRoleID());
            }
        } else {
            if(selectedRoles.Contains(roleOption.GetRoleID())) {
                selectedRoles.Remove(roleOption.GetRoleID());
            }
        }

        // Sorting after each change keeps the list ascending; for example adding 1 to [0, 2] gives
        // [0, 1, 2].
        selectedRoles.Sort();
    }

    public void SelectDifficultyOption(DifficultyOptionHandler difficultyOption, bool isOn) {
        if (isOn) {
            if(!selectedDifficulties.Contains(difficultyOption.GetDifficultyID())) {
                selectedDifficulties.Add(difficultyOption.GetDifficultyID());
            }
        } else {
            if(selectedDifficulties.Contains(difficultyOption.GetDifficultyID())) {
                selectedDifficulties.Remove(difficultyOption.GetDifficultyID());
            }
        }

        // Same rules as SelectRoleOption: unique ids kept in ascending order.
        selectedDifficulties.Sort();
    }

    public void SelectMapOption(MapOptionHandler mapOption, bool isOn) {
        if (isOn) {
            if(!selectedMaps.Contains(mapOption.GetMapID())) {
                selectedMaps.Add(mapOption.GetMapID());
            }
        } else {
            if(selectedMaps.Contains(mapOption.GetMapID())) {
                selectedMaps.Remove(mapOption.GetMapID());
            }
        }

        // Map ids follow the same rules.
        selectedMaps.Sort();
    }

    /// <summary>
    /// Builds one stage per selected map with all of its areas enabled and sends the three lists to
    /// the handler as arrays.
    /// </summary>
    public void ApplyFilter() {
        List<TutorialMenu.StageData> stageActuals = new List<TutorialMenu.StageData>();

        foreach (int map in selectedMaps) {
            TutorialMenu.StageData stageData = new TutorialMenu.StageData();

            stageData.mapID = map;
            // Areas are numbered by the map's image count: a map with 3 images gets enabledAreas
            // {0, 1, 2}. With no maps selected, an empty stage array is sent.
            stageData.enabledAreas = new int[mapsData.mapOptionsData[map].mapImages.Length];

            for (int i = 0; i < mapsData.mapOptionsData[map].mapImages.Length; i++) {
                stageData.enabledAreas[i] = i;
            }

            stageActuals.Add(stageData);
        }

        handler.UpdateActiveMenuSettings(
            selectedRoles.ToArray(),
            selectedDifficulties.ToArray(),
            stageActuals.ToArray()
        );

        if(!UniversalInputHelpers.GetActiveInputClaimer(gamepadNavHelper)) {
            return;
        }

        SetupGamepadNavigation(false);
        StartCoroutine(C_SetupNavigationForCurrentTab());
    }

    /// <summary>
    /// Builds action bar links where apply and reset point left and right to each other and down to
    /// the current tab. They reach the helper only when enable is true; with false the helper
    /// object is just deactivated.
    /// </summary>
    void SetupGamepadNavigation(bool enable) {
        List<GamepadNavigationGridLink> actionBarElements = new List<GamepadNavigationGridLink>();

        actionBarElements.Add(new GamepadNavigationGridLink() {
            element = applyModularButton.GetComponent<RectTransform>(),
            left = resetAllModularButton.GetComponent<RectTransform>(),
            down = tabs[currentIndex].GetComponent<RectTransform>(),
            backTo = resetAllModularButton.GetComponent<RectTransform>()
        });

        actionBarElements.Add(new GamepadNavigationGridLink() {
            element = resetAllModularButton.GetComponent<RectTransform>(),
            right = applyModularButton.GetComponent<RectTransform>(),
            down = tabs[currentIndex].GetComponent<RectTransform>(),
            disabled = true,
            backTo = applyModularButton.GetComponent<RectTransform>()
        });

        if(enable) {
            gamepadNavHelper.SetupNavigationGrid(actionBarElements);
            gamepadNavHelper.gameObject.SetActive(true);
        } else {
            gamepadNavHelper.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Moves one tab right when increase is true, left otherwise, and does nothing at either end.
    /// For example, from tab 1 an increase goes to 2, and a further increase returns at once.
    /// </summary>
    void IncreaseTab(bool increase) {
        if(increase) {
            if(currentIndex == tabs.Length - 1) {
                return;
            }

            tabs[currentIndex].GetComponent<Toggle>().SetIsOnWithoutNotify(false);

            subPanels[currentIndex].GetComponent<CanvasGroup>().alpha = 0;
            subPanels[currentIndex].GetComponent<CanvasGroup>().interactable = false;
            subPanels[currentIndex].SetActive(false);

            currentIndex++;

            tabs[currentIndex].GetComponent<Toggle>().SetIsOnWithoutNotify(true);
            tabs[currentIndex].GetComponent<Toggle>().Select();

            subPanels[currentIndex].SetActive(true);
            subPanels[currentIndex].GetComponent<CanvasGroup>().alpha = 1; 
            subPanels[currentIndex].GetComponent<CanvasGroup>().interactable = true;
        } else {
            if(currentIndex == 0) {
                return;
            }

            tabs[currentIndex].GetComponent<Toggle>().SetIsOnWithoutNotify(false);

            subPanels[currentIndex].GetComponent<CanvasGroup>().alpha = 0;
            subPanels[currentIndex].GetComponent<CanvasGroup>().interactable = false;
            subPanels[currentIndex].SetActive(false);

            currentIndex--;

            tabs[currentIndex].GetComponent<Toggle>().SetIsOnWithoutNotify(true);
            tabs[currentIndex].GetComponent<Toggle>().Select();

            subPanels[currentIndex].SetActive(true);
            subPanels[currentIndex].GetComponent<CanvasGroup>().alpha = 1; 
            subPanels[currentIndex].GetComponent<CanvasGroup>().interactable = true;
        }

        // Set All Disabled
        for (int i = 0; i < tabs.Length; i++)
        {
            // Set Indicators
            indicators[i].SetActive(false);

            // Set CanvasGroup To False
            subPanels[i].GetComponent<CanvasGroup>().alpha = 0;
            subPanels[i].GetComponent<CanvasGroup>().interactable = false;
            subPanels[i].SetActive(false);

            // Set Tab To False
            tabs[i].GetComponent<Toggle>().SetIsOnWithoutNotify(false);
        }

        // The loop above hid every indicator, sub panel and tab, so only the new current tab's are
        // turned back on and the result does not depend on what was showing before.
        indicators[currentIndex].SetActive(true);

        subPanels[currentIndex].SetActive(true);
        subPanels[currentIndex].GetComponent<CanvasGroup>().alpha = 1; 
        subPanels[currentIndex].GetComponent<CanvasGroup>().interactable = true;

        tabs[currentIndex].GetComponent<Toggle>().SetIsOnWithoutNotify(true);

        // Clears the selection and, on the map tab, selects the first map before the coroutine
        // rebuilds navigation.
        SetupNavigationForCurrentTab();

        StopCoroutine("C_SetupNavigationForCurrentTab");
        StartCoroutine(C_SetupNavigationForCurrentTab());
    }

    /// <summary>
    /// Clears the event system selection. Only the map tab then selects something, its first map
    /// button at child 1; roles and difficulties are left with nothing selected.
    /// </summary>
    void SetupNavigationForCurrentTab() {
        // Remove All Selected
        EventSystem.current.SetSelectedGameObject(null);

        switch (currentIndex) {
            // Role Options
            case 0:
                break;
            // Difficulty Options
            case 1:
                break;
            // Map Options
            case 2:
                // Select First Map
                contentHolder.GetChild(1).GetComponent<Button>().Select();
                break;
        }
    }

    /// <summary>
    /// Rebuilds gamepad navigation for the current tab, retrying once per frame until the helper
    /// reports no null navigation elements, for example while newly created elements are not yet in
    /// place.
    /// </summary>
    IEnumerator C_SetupNavigationForCurrentTab(bool selectInputField = false) {
        // Do Loop Until Grid Is Filled
        while (true) {
            // Set Lefside Navigation Grid Panel
            List<GamepadNavigationGridLink> leftSideList = new List<GamepadNavigationGridLink>();

            GamepadNavigationGridLink gridTabElement = new GamepadNavigationGridLink();
            // The tab's only link: up and down go to the apply button, and right goes to the first
            // grid element of the sub panel's own GamepadNavHelper, which must exist.
            gridTabElement.element = tabs[currentIndex].GetComponent<RectTransform>();
            gridTabElement.up = applyModularButton.GetComponent<RectTransform>();
            gridTabElement.down = applyModularButton.GetComponent<RectTransform>();
            gridTabElement.right = subPanels[currentIndex].GetComponentInChildren<GamepadNavHelper>().gridElements[0].element;

            leftSideList.Add(gridTabElement);

            gamepadNavHelper.SetupNavigationGrid(leftSideList);
            List<GamepadNavigationHelper> navigationElements = gamepadNavHelper.navigationElements;

            bool shouldReSetup = false;
            for (int i = 0; i < navigationElements.Count; i++) {
                if(navigationElements[i] == null) {
                    shouldReSetup = true;
                    break;
                }
            }

            if(shouldReSetup) {
                // Waits one frame, then builds the grid again.
                yield return null;
            } else {
                // Once every element is present, the grid is set up once more and the helper is
                // activated.
                gamepadNavHelper.SetupNavigationGrid(leftSideList);
                gamepadNavHelper.gameObject.SetActive(true);
                break;
            }
        }

        // Select First Map Button
        if(currentIndex == 2) {
            // On the map tab, the first map button is selected.
            contentHolder.GetChild(1).GetComponent<Button>().Select();
        }

        SetupNavigationForCurrentTab();
    }

    // UI Toggle Tab Methods
    #region -- TabMethods --
    void SelectPreviousTab() { IncreaseTab(false); }
    /// <summary>
    /// Both step one tab through IncreaseTab, which stops at either end.
    /// </summary>
    void SelectNextTab() { IncreaseTab(true); }
    /// <summary>
    /// Turns the role panel on when its alpha is 0, otherwise off.
    /// </summary>
    void ToggleRolePanel() => SetPanelOn(subPanels[0].GetComponent<CanvasGroup>(), subPanels[0].GetComponent<CanvasGroup>().alpha == 0, tabs[0].GetComponent<Toggle>());

    #endregion
}
