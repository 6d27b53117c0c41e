using System.Collections;
using FuzzySharp;
using Managers.GameManagers;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class TutorialHandler : MonoBehaviour
{
    [Header("Shared")]
    [SerializeField] private TextMeshProUGUI headerText;
    [SerializeField] private Button backButton;

    [Header("Roles")]
    [SerializeField] private TutorialBox[] tutorialBoxes;
    [SerializeField] private TMP_Text roleTitle;
    [SerializeField] private GameObject roleDescContainer;
    [SerializeField] private TMP_Text roleDesc;
    [SerializeField] private GameObject roleDescVisualContainer;
    [SerializeField] private TMP_Text roleDescVisual;
    [SerializeField] private GameObject roleContainer;
    [SerializeField] private Image roleSprite;
    [SerializeField] private GameObject roleWithAbilityContainer;
    [SerializeField] private Image roleSpriteVisual;
    [SerializeField] private Image roleAbilityVisual;
    [SerializeField] private TMP_Text mapsText;
    [SerializeField] private ModularUIButtonHandler sandboxButton;

    [Header("Visual")]
    [SerializeField] private GameObject visualContainer;
    [SerializeField] private Image visualSprite;
    [SerializeField] private GameObject visualTextContainerOne;
    [SerializeField] private TMP_Text visualTextContainerOneText;
    [SerializeField] private Image visualTextContainerOneSprite;
    [SerializeField] private GameObject visualTextContainerTwo;
    [SerializeField] private TMP_Text visualTextContainerTwoTextLeft;
    [SerializeField] private TMP_Text visualTextContainerTwoTextRight;
    [SerializeField] private Image visualTextContainerTwoImageLeft;
    [SerializeField] private Image visualTextContainerTwoImageRight;

    [Header("Sorting")]
    [SerializeField] private TutorialRoleFilterPanel roleFilterPanel;
    [SerializeField] private CycleSettingHandler sortSettingHandler;
    [SerializeField] private ModularUIButtonHandler filterButton;
        
    [Header("Role Name Searching")]
    [SerializeField] private TMP_InputField searchInput;
    [SerializeField] private Image searchIcon;
    [SerializeField] private Sprite searchFieldActiveSprite;
    [SerializeField] private Sprite searchFieldInactiveSprite;
    [SerializeField] private Image clearSearchIcon;
    [SerializeField] private Color searchIconActiveColor;
    [SerializeField] private Color searchIconInactiveColor;
        
    [Header("Gamepad")]
    [SerializeField] private GamepadNavHelper gamepadNavHelper;
    [SerializeField] private MainUIButtonHandler leftArrow;
    [SerializeField] private MainUIButtonHandler rightArrow;
    [SerializeField] private MainUIButtonHandler learnMore;

    private int indexBeforeVisual;
    private int currentBox;
    private bool sortActionAdded;

    private void Start()
    {
        FirebaseManager firebaseManager = FirebaseManager.Instance;
        // The sort handler is subscribed only when player data exists, and the flag records it so
        // OnDestroy unsubscribes only what was actually added.
        if (firebaseManager != null && firebaseManager.PlayerData != null)
        {
            // Set all unlocked roles to unlocked (for when they are engaging the tutorial while in a match)
            if (firebaseManager.PlayerData.unlocks != null)
                foreach (var role in TutorialManager.Instance.roles)
                {
                    // Only clears the locked flag, never sets it, so roles unlocked earlier in the
                    // session stay unlocked and the rest keep whatever locked state they had.
                    if (!firebaseManager.PlayerData.unlocks.roles.Contains(role.roleType)) continue;
                    role.locked = false;
                }

            if (sortSettingHandler != null)
            {
                sortSettingHandler.OnSettingChanged += SortRoles;
                sortActionAdded = true;
            }
        }
        else
            Debug.LogError("Player Data is empty");

        // Runs even without player data, so the menu still builds with every role keeping its
        // default locked state.
        SetupRoles();
    }

    private void OnDestroy()
    {
        if (sortActionAdded)
        {
            sortSettingHandler.OnSettingChanged -= SortRoles;
            sortActionAdded = false;
        }
    }

    public void TransitionedTo()
    {
        SetupNavgationForBox();
    }

    private void SwitchBox(int box)
    {
        // Set the current box active and all others as inactive
        SetBoxActive(box);

        switch (box)
        {
            // Roles
            case 0:
                backButton.enabled = true;
                headerText.text = "ROLES";
                // Box 0 shows every role, while box 1 shows only roles with an ability. Both reset
                // the colours first so that state from the other box does not carry over.
                ResetDefaultRoles(0);
                foreach (var role in TutorialManager.Instance.roles)
                {
                    role.visible = true;
                }
                break;

            // Abilities
            case 1:
                backButton.enabled = true;
                headerText.text = "ROLES";
                ResetDefaultRoles(1);
                foreach (var role in TutorialManager.Instance.roles)
                {
                    role.visible = role.hasAbility;
                }
                break;

            // Visual
            case 2:
                headerText.text = "LEARN MORE";
                break;
        }
    }

    private void SetBoxActive(int box)
    {
        // Set the current box active and all others as inactive
        for (var i = 0; i < tutorialBoxes.Length; i++)
            if (i == box)
            {
                tutorialBoxes[i].gameObject.SetActive(true);
                currentBox = box;

                // Index 1 is the abilities box here, yet it gets the "LEARN MORE" header.
                // SwitchBox then overwrites the header for boxes 0 and 1.
                switch (box)
                {
                    case 0:
                        backButton.enabled = true;
                        headerText.text = "ROLES";
                        break;

                    case 1:
                        headerText.text = "LEARN MORE";
                        break;
                }
            }
            else
            {
                tutorialBoxes[i].gameObject.SetActive(false);
            }
    }

    /// <summary>
    ///     Sets all roles with the correct sprite and on screen
    ///     gameobject
    /// </summary>
    private void SetupRoles()
    {
        SortRoles();
        SwitchBox(0);
    }

    /// <summary>
    ///     Sets all the roles to the correct colour upon entering the   
    ///     tutorial menu. Then checks if any need to be changed (e.g.
    ///     if the user is entering the ability menu then any non ability
    ///     needs to be de-saturated)
    /// </summary>
    private void ResetDefaultRoles(int box)
    {
        for (int i = 0; i < TutorialManager.Instance.roles.Length; i++)
        {
            // Assign proper color
            if (box == 0 && TutorialManager.Instance.roles[i].locked)
            {
                // Role displays are read by the same index as TutorialManager.Instance.roles, so
                // each box must hold at least as many role displays as there are roles, in the
                // same order.
                tutorialBoxes[box].roleDisplays[i].roleFrontIcon.color =
                    tutorialBoxes[box].roleDisplays[i].roleFrontIconLocked;

                if (tutorialBoxes[box].roleDisplays[i].roleLogo != null)
                    tutorialBoxes[box].roleDisplays[i].roleLogo.color =
                        tutorialBoxes[box].roleDisplays[i].roleLogoLocked;
            }
            else if (box == 1 && !TutorialManager.Instance.roles[i].hasAbility)
            {
                tutorialBoxes[box].roleDisplays[i].roleFrontIcon.color =
                    tutorialBoxes[box].roleDisplays[i].roleFrontIconInactive;

                if (tutorialBoxes[box].roleDisplays[i].roleLogo != null)
                    tutorialBoxes[box].roleDisplays[i].roleLogo.color =
                        tutorialBoxes[box].roleDisplays[i].roleLogoInactive;
            }
            else
            {
                tutorialBoxes[box].roleDisplays[i].roleFrontIcon.color =
                    tutorialBoxes[box].roleDisplays[i].roleFrontIconReset;

                if (tutorialBoxes[box].roleDisplays[i].roleLogo != null)
                    tutorialBoxes[box].roleDisplays[i].roleLogo.color =
                        tutorialBoxes[box].roleDisplays[i].roleLogoReset;
            }

            // Update role background
            if (TutorialManager.Instance.roles[i].roleType == RoleType.Survivor)
            {
                tutorialBoxes[box].roleDisplays[i].roleBackIcon.color = RolesManager.Instance.survivorColor;
            }
            else
            {
                tutorialBoxes[box].roleDisplays[i].roleBackIcon.color = RolesManager.Instance.hunterColor;
            }
        }
    }
    
    /// <summary>
    ///     Shows the tutorial details for left/right role depending
    ///     on direction
    /// </summary>
    /// <param name="left"> The direction to move (left = true) </param>
    public void NextRole(bool left)
    {
        // Wraps the index in both directions: adding Length before the modulo keeps the sum
        // non-negative, so with 6 roles stepping left from 0 gives (0 + 6 - 1) % 6 = 5 and
        // stepping right from 5 gives (5 + 6 + 1) % 6 = 0. Throws if the current box has no role
        // displays, since the modulo divides by zero.
        tutorialBoxes[currentBox].currentRole =
            (tutorialBoxes[currentBox].currentRole + tutorialBoxes[currentBox].roleDisplays.Length + (left ? -1 : 1)) %
            tutorialBoxes[currentBox].roleDisplays.Length;
        DisplayRole(tutorialBoxes[currentBox].roleDisplays[tutorialBoxes[currentBox].currentRole].item, tutorialBoxes[currentBox].roleDisplays[tutorialBoxes[currentBox].currentRole].item.maps);
    }

    /// <summary>
    ///     Sets the on screen display details to the provided
    ///     tutorial item
    /// </summary>
    /// <param name="item"> The tutorial item to show </param>
    public void DisplayRole(TutorialItem item, string maps)
    {
        switch (currentBox)
        {
            case 0:
                roleDescContainer.SetActive(true);
                roleWithAbilityContainer.SetActive(false);

                roleTitle.text = item.title;
                roleDesc.text = item.description;
                mapsText.text = "Maps: " + maps;
                roleContainer.gameObject.SetActive(true);

                if (item.locked)
                {
                    // A locked role keeps its RGB and takes only its alpha from the item, and the
                    // sandbox button is disabled so a locked role cannot be played.
                    roleSprite.color = new Color(roleSprite.color.r, roleSprite.color.g, roleSprite.color.b,
                        item.lockImageAlphaProportion);
                    sandboxButton.SetInteractable(false);
                }
                else
                {
                    roleSprite.color = new Color(roleSprite.color.r, roleSprite.color.g, roleSprite.color.b, 1f);
                    sandboxButton.SetInteractable(true);
                }

                roleSprite.sprite = item.image;
                break;

            case 1:
                roleContainer.gameObject.SetActive(false);
                roleWithAbilityContainer.SetActive(true);

                roleDesc.gameObject.SetActive(true);
                roleDescVisualContainer.SetActive(false);

                // Box 1 shows the role and its ability images together, and both are faded the
                // same way when the role is locked.
                if (item.locked)
                {
                    roleSpriteVisual.color = new Color(roleSpriteVisual.color.r, roleSpriteVisual.color.g,
                        roleSpriteVisual.color.b, item.lockImageAlphaProportion);
                    roleAbilityVisual.color = new Color(roleAbilityVisual.color.r, roleAbilityVisual.color.g,
                        roleAbilityVisual.color.b, item.lockImageAlphaProportion);
                    sandboxButton.SetInteractable(false);
                }
                else
                {
                    roleSpriteVisual.color = new Color(roleSpriteVisual.color.r, roleSpriteVisual.color.g,
                        roleSpriteVisual.color.b, 1f);
                    roleAbilityVisual.color = new Color(roleAbilityVisual.color.r, roleAbilityVisual.color.g,
                        roleAbilityVisual.color.b, 1f);
                    sandboxButton.SetInteractable(true);
                }

                roleTitle.text = item.title;
                roleDesc.text = item.description;

                roleSpriteVisual.sprite = item.image;
                roleAbilityVisual.transform.localPosition = item.roleIconPosition;
                roleAbilityVisual.sprite = item.roleAbilityUISprite;
                mapsText.text = "Maps: " + maps;
                break;
        }
    }

    /// <summary>
    ///     Sets the visual tutorial and all it's components so
    ///     the correct images and details are showned for the
    ///     chosen role
    /// </summary>
    public void DisplayVisual()
    {
        // Save the box the user is entering the Visual screen from
        // to return to after
        indexBeforeVisual = currentBox;

        // Finished with selecting items
        TutorialItem item = tutorialBoxes[currentBox].roleDisplays[tutorialBoxes[currentBox].currentRole].item;

        switch (currentBox)
        {
            case 0:
                roleDescContainer.gameObject.SetActive(false);
                break;

            case 1:
            {
                roleContainer.gameObject.SetActive(false);
                roleWithAbilityContainer.SetActive(false);
                roleDesc.gameObject.SetActive(false);
                roleDescVisualContainer.SetActive(true);
                roleDescVisual.text = item.description;
                break;
            }
        }

        roleTitle.text = item.visualName;

        switch (item.visualType)
        {
            case VisualType.Video:
                headerText.text = "LEARN MORE";
                visualContainer.SetActive(true);
                visualSprite.sprite = item.visual;
                break;

            case VisualType.Text:
                headerText.text = "LEARN MORE";
                visualTextContainerOne.SetActive(true);
                visualTextContainerOneText.text = item.visualText;
                visualTextContainerOneSprite.sprite = item.roleBackIconUISprite;
                break;

            case VisualType.TextLeft:
                headerText.text = "LEARN MORE";
                visualTextContainerTwo.SetActive(true);
                visualTextContainerTwoTextLeft.text = item.visualText;

                // The text box height is set to the preferred height of its text so the container
                // fits the text. The opposite side is cleared so that text from an earlier visual
                // does not linger there.
                Vector2 size = visualTextContainerTwoTextLeft.rectTransform.sizeDelta;
                size.y = visualTextContainerTwoTextLeft.preferredHeight;
                visualTextContainerTwoTextLeft.rectTransform.sizeDelta = size;

                visualTextContainerTwoTextRight.text = "";
                visualTextContainerTwoImageLeft.sprite = item.roleBackIconUISprite;
                visualTextContainerTwoImageRight.sprite = item.roleBackIconUISprite;
                break;

            case VisualType.TextRight:
                headerText.text = "LEARN MORE";
                visualTextContainerTwo.SetActive(true);
                visualTextContainerTwoTextRight.text = item.visualText;

                Vector2 size2 = visualTextContainerTwoTextRight.rectTransform.sizeDelta;
                size2.y = visualTextContainerTwoTextRight.preferredHeight;
                visualTextContainerTwoTextRight.rectTransform.sizeDelta = size2;

                visualTextContainerTwoTextLeft.text = "";
                visualTextContainerTwoImageLeft.sprite = item.roleBackIconUISprite;
                visualTextContainerTwoImageRight.sprite = item.roleBackIconUISprite;
                break;
        }

        // Inputs are toggled without deselecting them, so the current selection survives while the
        // visual is open.
        ToggleInputsWithoutDeselect(false);
    }

    /// <summary>
    ///     Resets the visual pane so no information persists
    ///     when an item without one is pulled up 
    /// </summary>
    public void CloseVisual()
    {
        // Return to the tutorial screen the user originally came from
        currentBox = indexBeforeVisual;

        // Reset all of these visibilities
        switch (currentBox)
        {
            case 0:
                roleContainer.gameObject.SetActive(true);
                roleWithAbilityContainer.SetActive(false);
                break;

            case 1:
                roleContainer.gameObject.SetActive(false);
                roleWithAbilityContainer.SetActive(true);
                break;
        }

        // Only the video container is hidden here; the two text containers stay in whatever state
        // the last DisplayVisual left them.
        visualContainer.SetActive(false);
        // Restores the header and role state for the box saved on entering the visual.
        SwitchBox(indexBeforeVisual);

        ToggleInputsWithoutDeselect(true);
    }

    // TUTORIAL SORTING //

    /// <summary>
    ///     Sorts the current role list depending on the
    ///     current sorting setting
    /// </summary>
    public void SortRoles()
    {
        // Reads the sort setting from slot 1 of the site settings; this must stay the slot that
        // the sort cycle control writes to.
        Setting currentSetting = ModularUIManager.Instance.siteOptions.settingsStates[1].currentSetting;
            
        // The name search only takes over while the field has focus and holds text; once focus is
        // lost, the normal sort runs even if text is still in the field.
        if (searchInput.isFocused && searchInput.text.Length > 0)
        {
            FilterRoleNames(searchInput.text);
        }
        else
        {
            // If empty text in filter box, check original sort settings.
            // Also have to check if we are in Name A-Z sort setting (Will be null), because
            // if letter 0 is null then .toLower won't work because you are calling functions on an object
            // that doesn't exist.
            if (currentSetting.name != "NameA" && currentSetting.name != "NameZ")
            {
                TutorialManager.Instance.SortByCurrentSetting();
            }
            else
            {
                TutorialManager.Instance.SortByCurrentSettingNoActivityChange();
            }   
        }
        
        // Resetup navigation as the roles have been re-arranged
        SetupNavgationForBox();
    }

    private void FilterRoleNames(string filter)
    {
        foreach (var role in TutorialManager.Instance.roles)
        {
            // Firstly, if we are searching the hunters, ignore the Human, if we are searching the survivors, ignore the Obstacle
            string name;
            if (role.roleType == RoleType.Hunter)
            {
                // These two names are hidden whenever a search term is active, whatever they would
                // score.
                if (role.roleName is "Obstacle" or "Human")
                {
                    role.visible = false;
                    continue;
                }
                
                // Hunter role names drop their first three characters before matching, so every
                // hunter name other than the two skipped above must be at least three characters
                // long or Remove throws.
                name = role.roleName.Remove(0, 3);
            }
            else
            {
                name = role.roleName;
            }
            
            // Take note that we have changed the original role name to lowercase. Comparing has to happen in lowercase
            name = name.ToLower();

            // A partial ratio of 85 or more counts as a match, so a short search term only has to
            // closely match some part of the name, not the whole of it. Both sides are lowercased
            // so case never affects the score.
            if (Fuzz.PartialRatio(name, filter.ToLower()) >= 85)
            {
                role.visible = true;
            }
            else
            {
                role.visible = false;
            }
        }
    }
    
    // ROLE NAME SEARCHING //

    private void OnSearchPromptSelected(string input)
    {
        // Make the search field active - show where the user needs to enter their input 
        searchIcon.sprite = searchFieldActiveSprite;
        searchIcon.color = searchIconActiveColor;

        // Show the clear button since the user has already typed stuff and is re-clicking the input
        if (input.Length >= 1)
            clearSearchIcon.gameObject.SetActive(true);
    }
    
    private void OnSearchPromptDeselected(string input)
    {
        searchIcon.sprite = searchFieldInactiveSprite;
        searchIcon.color = searchIconInactiveColor;
        clearSearchIcon.gameObject.SetActive(false);
    }

    public void ClearSearchInput()
    {
        // The field is cleared first so that SortRoles finds no text and goes back to the normal
        // sort instead of the name search.
        searchInput.text = "";
        
        // SortRoles will determine whether we need to filter names or not
        SortRoles();

        OnSearchPromptDeselected("");
    }
    
    // MAP/DIFF/ROLE INPUT FILTERING //
    
    public void ApplyFilters(List<int> selectedRoles, List<int> selectedDifficulties, List<int> selectedMaps)
    {
        // Selections will have the indexes of the corresponding selected filters in each category e.g.
        // Maps: 1,2,7 Difficulties: 2 Roles: 3,5
        // If the list is empty, that means nothing is selected for that filter category, and thus its default
        // and there's no filtering. 

        var rolesDontExist = selectedRoles.Count == 0;
        var difficultiesDontExist = selectedDifficulties.Count == 0;
        var mapsDontExist = selectedMaps.Count == 0;

        Setting currentSetting = ModularUIManager.Instance.siteOptions.settingsStates[1].currentSetting;

        foreach (var role in TutorialManager.Instance.roles)
        {
            // Start by trying to match if we should even be doing these matches at all. Uses 'selectedRoles'
            if (rolesDontExist)
            {
                role.MatchesFilterRoles = true;
            }
            else
            {
                role.MatchesFilterRoles = selectedRoles.Contains(role.filterValue);
            }
            
            // Then try to match on the desired maps
            if (mapsDontExist)
            {
                role.MatchesFilterMaps = true;
                
                // If we don't want any filtering on maps, guarantee the visual adjustment
                role.MatchesVisual = true;
            }
            else
            {
                // Match maps for Hunter on Hunter Roles
                bool matchResultOne = role.MapFilters[0] == 1 && selectedMaps.Contains(2);
                bool matchResultTwo = role.MapFilters[0] == 2 && selectedMaps.Contains(3);
                
                // Match maps for Survivor on Survivor Roles
                bool matchResultThree = role.MapFilters[0] == 1 && selectedMaps.Contains(0);
                bool matchResultFour = role.MapFilters[0] == 2 && selectedMaps.Contains(1);

                role.MatchesFilterMaps = matchResultOne || matchResultTwo || matchResultThree || matchResultFour;
                
                // If we aren't actively looking for visibility according to maps, we guarantee a nice visual adjustment
                // since that has priority.
                role.MatchesVisual = !(matchResultTwo || matchResultFour);
            }

            // Then try to match on the desired difficulties
            if (difficultiesDontExist)
            {
                role.MatchesFilterDiff = true;
            }
            else
            {
                // matchResultOne refers to easy, matchResultThree refers to intermediate, matchResultTwo refers
                // to hard.
                bool hunter1 = selectedMaps.Contains(2);
                bool hunter2 = selectedMaps.Contains(3);
                bool survivor1 = selectedMaps.Contains(0);
                bool survivor2 = selectedMaps.Contains(1);
                
                // Hunter 1
                bool matchResultOne = selectedDifficulties.Contains(0) && role.DifficultyFilters[0] == 1 && hunter1;
                bool matchResultTwo = selectedDifficulties.Contains(2) && role.DifficultyFilters[0] == 3 && hunter1;
                bool matchResultThree = selectedDifficulties.Contains(1) && role.DifficultyFilters[0] == 2 && hunter1;
                
                // Hunter 2
                bool matchResultFour = selectedDifficulties.Contains(0) && role.DifficultyFilters[1] == 1 && hunter2;
                bool matchResultFive = selectedDifficulties.Contains(2) && role.DifficultyFilters[1] == 3 && hunter2;
                bool matchResultSix = selectedDifficulties.Contains(1) && role.DifficultyFilters[1] == 2 && hunter2;
                
                // Survivor 1
                bool matchResultSeven = selectedDifficulties.Contains(0) && role.DifficultyFilters[2] == 1 && survivor1;
                bool matchResultEight = selectedDifficulties.Contains(2) && role.DifficultyFilters[2] == 3 && survivor1;
                bool matchResultNine = selectedDifficulties.Contains(1) && role.DifficultyFilters[2] == 2 && survivor1;
                
                // Survivor 2
                bool matchResultTen = selectedDifficulties.Contains(0) && role.DifficultyFilters[3] == 1 && survivor2;
                bool matchResultEleven = selectedDifficulties.Contains(2) && role.DifficultyFilters[3] == 3 && survivor2;
                bool matchResultTwelve = selectedDifficulties.Contains(1) && role.DifficultyFilters[3] == 2 && survivor2;

                role.MatchesFilterDiff = matchResultOne || matchResultTwo || matchResultThree || matchResultFour ||
                                         matchResultFive || matchResultSix || matchResultSeven || matchResultEight ||
                                         matchResultNine || matchResultTen || matchResultEleven || matchResultTwelve;
            }

            // If we should match all roles, difficulties, and maps, it should be visible
            role.visible = role.MatchesFilterDiff && role.MatchesFilterRoles && role.MatchesFilterMaps;
        }
        
        // Checking if we are searching the name of a role first before sorting.
        if (searchInput.isFocused && searchInput.text.Length > 0)
        {
            FilterRoleNames(searchInput.text);
        }
        else
        {
            // If empty text in filter box, check original sort settings.
            // Also have to check if we are in Name A-Z sort setting (Will be null), because
            // if letter 0 is null then .toLower won't work because you are calling functions on an object
            // that doesn't exist.
            if (currentSetting.name != "NameA" && currentSetting.name != "NameZ")
            {
                TutorialManager.Instance.SortByRolePreference(true);
            }
            else
            {
                TutorialManager.Instance.SortByRolePreferenceNoActivityChange(true);
            }   
        }
        
        // Reset navigation as the roles will be re-ordered
        SetupNavgationForBox();
        
        // Hide panel once done (the roles box, keeping the roles the filters left visible)
        SetBoxActive(0);
    }
    
    // GAMEPAD NAVIGATION //
    
    public void EnableGamepadNavigaiton(bool enable)
    {
        // If not needed, return 
        if (((enable && gamepadNavHelper.setUpData[0].setUp) || (!enable && !gamepadNavHelper.setUpData[0].setUp)) &&
            SettingsKeyMouseToControllerSupportAutomation.Instance.Input == SettingsKeyMouseToControllerSupportAutomation.KeyboardMouse)
            return;
        
        // Delaying by one second to wait for the pulling back of the role visual (1 second fade time)
        InputManager.Instance.StartCoroutine(SetupGamepadNavigation(enable));
    }

    private IEnumerator SetupGamepadNavigation(bool setup)
    {
        // The one-second wait matches the fade of the role visual, so navigation is built only
        // after that view has closed.
        yield return new WaitForSeconds(1f);
        
        // Only one gamepad instance for the whole tutorial screen since we only ever deal
        // with one box at a time and generate all navigation for that box
        if (SettingsKeyMouseToControllerSupportAutomation.Instance.Input == SettingsKeyMouseToControllerSupportAutomation.GamePad)
        {
            if (setup)
                gamepadNavHelper.Setup(0, true);
            else
                gamepadNavHelper.Setup(0, false);

            // Setup any navigation, in the case it changes
            SetupNavgationForBox();
        }
    }

    private void SetupNavgationForBox()
    {
        // Get calling row
        int callingRow = ModularUIManager.Instance.GetCurrentCallingRow();

        // If the last row used to get to the current row was the tutorial role preview, set it as
        // the last row (from the perspective of tutorial life) to not break navigation
        callingRow = callingRow == 5 ? 4 : callingRow;

        // Row 10 is the visual display content, which is the rest of tutorial.
        // We don't want to cause this recursive loop twice, so we check for that here.
        if (callingRow != 10)
        {
            ModularUIManager.Instance.IndexByFirstRow = 0;
            ModularUIManager.Instance.MoveCallingRow(10);

            // This local variable hides the serialized field of the same name; it is whatever
            // cycle setting control sits under the new calling row, and it may be a different one.
            CycleSettingHandler sortSettingHandler =
                ModularUIManager.Instance.uiRows[ModularUIManager.Instance.GetCurrentCallingRow()].GetComponentInChildren<CycleSettingHandler>();

            if (sortSettingHandler != null)
            {
                // Setup initial selection for sorting
                if (gamepadNavHelper.setUpData[0].setUp)
                {
                    // The initial sort selection is set only once gamepad navigation has been set
                    // up; otherwise the existing selection is left as it is.
                    sortSettingHandler.StartCoroutine(InputManager.Instance.GamepadSelection.SelectUI(null));
                }
            }
            else
            {
                // No sort UI in the rendered mode, so just ensure a completely cleared state of the 
                // navigation info
                InputManager.Instance.CurrentlyHighlighted = null;
                InputManager.Instance.ClearRelavantInput();
            }
        }
    }
}
