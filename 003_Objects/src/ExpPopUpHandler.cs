/*
 * Drives a two-screen profile popup where the player picks a gender and sets a birthday on three
 * sliders, then earns experience for it. Awake restores the earlier choices from
 * ExperienceStorage. Each slider callback rebuilds a day-month-year string and re-runs
 * CheckToUpdateSubmit, which toggles the screens when nothing differs from the stored state and
 * otherwise unlocks the submit button. SubmitInfo copies the choices into ExperienceStorage once
 * per instance and starts a coroutine. When a bonus is requested, that coroutine fetches and posts
 * catch-up progress, shows the result popup and destroys this object. CheckXP hides the popup when
 * the server already holds a dob or gender entry.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ExpPopUpHandler : MonoBehaviour
{
    public TextMeshProUGUI baseXPText, bonusXPText, birthDay, birthMonth, birthYear;
    public GameObject screen1, screen2;

    // Gender settings
    public GameObject maleObj, femaleObj, nonbinaryObj;
    /// <summary>
    /// Tint given to the gender buttons that are not chosen; the chosen one is set to white.
    /// </summary>
    public Color deselectColor;
    /// <summary>
    /// Display label of the current choice, filled in by Awake from the stored selection's object
    /// name.
    /// </summary>
    public string genderSelected = "";
    /// <summary>
    /// Built only on non-console devices in Awake, and SelectGender reads it only on that same
    /// branch.
    /// </summary>
    private GameObject[] genderSelections;

    /// <summary>
    /// Lets SetBirthdate store the profile at most once for the life of this component.
    /// </summary>
    private bool shouldRun = true;

    // Birthday settings
    public Slider daySlider, monthSlider, yearSlider;
    /// <summary>
    /// Day-month-year text derived from the sliders; SetBirthdate saves it as the initial DOB
    /// state.
    /// </summary>
    private string birthday;

    public MainUIButtonHandler submitButton;

    private void Awake()
    {
        if (SystemInfo.deviceType == DeviceType.Console)
        {
            // On console, these are displayed as r/l arrows and don't need color selection
            maleObj.GetComponent<Image>().color = Color.white;
            femaleObj.GetComponent<Image>().color = Color.white;
            nonbinaryObj.GetComponent<Image>().color = Color.white;

            // With no earlier choice, the male object becomes the default on both branches.
            if (ExperienceStorage.CurrentGenderSelection == null)
                ExperienceStorage.CurrentGenderSelection = maleObj;
        }
        else
        {
            genderSelections = new GameObject[] { maleObj, femaleObj, nonbinaryObj };
            if (ExperienceStorage.CurrentGenderSelection == null)
                ExperienceStorage.CurrentGenderSelection = maleObj;
            else
            {
                // Buttons are re-tinted only when an earlier choice exists; a fresh default is
                // stored without changing any colors.
                foreach (var genderSelection in genderSelections)
                    genderSelection.GetComponent<Image>().color = deselectColor;

                ExperienceStorage.CurrentGenderSelection.GetComponent<Image>().color = Color.white;
            }
        }

        // Birthday settings
        daySlider.maxValue = ExperienceStorage.BirthDay;
        monthSlider.maxValue = ExperienceStorage.BirthMonth;
        yearSlider.maxValue = ExperienceStorage.BirthYear;
        // The slider maxima come from the stored BirthDay/BirthMonth/BirthYear, and the shown
        // number is the distance from the maximum, so the sliders run reversed: with maxValue 31
        // and value 26 the day reads 5.
        daySlider.value = ExperienceStorage.CurrentBirthDay;
        monthSlider.value = ExperienceStorage.CurrentBirthMonth;
        yearSlider.value = ExperienceStorage.CurrentBirthYear;

        // Object names other than Male, Female and N/B leave genderSelected at its previous value.
        switch (ExperienceStorage.CurrentGenderSelection.name)
        {
            case "Male":
                genderSelected = "Male";
                break;

            case "Female":
                genderSelected = "Female";
                break;

            case "N/B":
                genderSelected = "Non-Binary";
                break;
        }

        // Each part is the absolute distance from that slider's maximum, joined with dashes. The
        // same expression is rebuilt in the update, check and submit methods, so they all compare
        // strings of the same form.
        birthday = Mathf.Abs(daySlider.value - daySlider.maxValue) + "-" + Mathf.Abs(monthSlider.value - monthSlider.maxValue) + "-" + Mathf.Abs(yearSlider.value - yearSlider.maxValue);
        Debug.Log(birthday + " " + genderSelected);
    }

    public IEnumerator CheckXP()
    {
        // Runs as a coroutine that polls the task each frame instead of awaiting it; a null or
        // error response leaves the popup as it is.
        Task<RequestResponse<Dictionary<string, UserWallet>>> task = ServerFunctions.GetXP();
        yield return new WaitUntil(() => task.IsCompleted);
        if (task.Result == null || task.Result.isError)
            yield break;
        Dictionary<string, UserWallet> userProperties = task.Result.result;
        // Either key in the returned dictionary means the profile was filled before, so the popup
        // is hidden.
        if (userProperties.ContainsKey("dob") || userProperties.ContainsKey("gender"))
            gameObject.SetActive(false);
    }

    public void CatchUpXP(int gamesPlayed)
    {
        // Base XP calc (sigmoid)
        int baseCalcXP = (int)(100 * (1 / (1 + Mathf.Exp((float)-1 / 3)) + 1 / (1 + Mathf.Exp((float)-40 / 3000)) * Mathf.Exp((float)Mathf.Clamp(gamesPlayed, 0, 40) / 20)));
        // Games are clamped to 0..40, so the value grows from 108 at 0 games (100 × (0.583 + 0.503
        // × e^0)) to 430 at 40 games (100 × (0.583 + 0.503 × e^2)); the int cast truncates.
        baseXPText.text = "+" + baseCalcXP + " XP";

        // Bonus XP calc (Based on profile completion)
        int rawBonusXP = 1000;
        // Each profile field already stored adds 300, so after dividing by 1000 the multiplier is
        // 1.0, 1.3 or 1.6.
        if (ExperienceStorage.InitialDOBState != "")
            rawBonusXP += 300;
        if (ExperienceStorage.InitialGenderState != "")
            rawBonusXP += 300;

        // Low-rank bonus
        var gem = ExperienceStorage.BonusXP / 500;
        // Every 500 BonusXP takes 0.05 off the multiplier while gem is below 20, after which a
        // flat 1 is taken off. Example: base 108, both fields stored and gem 0 gives 108 × 1.6 =
        // 172.8, shown as +172.
        var profileCompletionBonus = baseCalcXP * (((float)rawBonusXP / 1000) - (gem < 20 ? (gem * 0.05f) : 1));
        bonusXPText.text = "+" + (int)profileCompletionBonus + " XP";

        // Re-evaluated here so the submit button matches the current sliders and gender when the
        // XP text appears.
        CheckToUpdateSubmit();
    }

    /// <summary>
    /// When gender and derived DOB both equal the stored initial state, nothing new was entered and
    /// the screens are toggled. Otherwise the ProfileComplete popup is shown and the submit button
    /// unlocked, but only while the button is still not interactable, so repeated slider moves do
    /// not reopen it.
    /// </summary>
    private void CheckToUpdateSubmit()
    {
        if (GenderLabel(ExperienceStorage.CurrentGenderSelection.name) == ExperienceStorage.InitialGenderState && Mathf.Abs(daySlider.value - daySlider.maxValue) + "-" + Mathf.Abs(monthSlider.value - monthSlider.maxValue) + "-" + Mathf.Abs(yearSlider.value - yearSlider.maxValue) == ExperienceStorage.InitialDOBState)
        {
            SwitchScreens();
        }
        else if (!submitButton.buttonInteractable)
        {
            Popup.Create("ProfileComplete");
            submitButton.buttonInteractable = true;
            submitButton.button.interactable = true;
            submitButton.button.GetComponent<Image>().color = MainUIButtonHandler.color1;
            submitButton.isLarge = true;
        }
    }

    /// <summary>
    /// Maps the non-binary object's name to the label kept in InitialGenderState; other names pass
    /// through unchanged.
    /// </summary>
    private static string GenderLabel(string objName)
    {
        return objName == "N/B" ? "Non-Binary" : objName;
    }

    /// <summary>
    /// Each slider callback refreshes its own label, rebuilds the whole birthday string and re-runs
    /// the submit check.
    /// </summary>
    public void UpdateDay()
    {
        birthDay.text = Mathf.Abs(daySlider.value - daySlider.maxValue).ToString();
        birthday = Mathf.Abs(daySlider.value - daySlider.maxValue) + "-" + Mathf.Abs(monthSlider.value - monthSlider.maxValue) + "-" + Mathf.Abs(yearSlider.value - yearSlider.maxValue);
        CheckToUpdateSubmit();
    }

    public void UpdateMonth()
    {
        birthMonth.text = Mathf.Abs(monthSlider.value - monthSlider.maxValue).ToString();
        birthday = Mathf.Abs(daySlider.value - daySlider.maxValue) + "-" + Mathf.Abs(monthSlider.value - monthSlider.maxValue) + "-" + Mathf.Abs(yearSlider.value - yearSlider.maxValue);
        CheckToUpdateSubmit();
    }

    public void UpdateYear()
    {
        birthYear.text = Mathf.Abs((yearSlider.value - yearSlider.maxValue)).ToString();
        birthday = Mathf.Abs(daySlider.value - daySlider.maxValue) + "-" + Mathf.Abs(monthSlider.value - monthSlider.maxValue) + "-" + Mathf.Abs(yearSlider.value - yearSlider.maxValue);
        CheckToUpdateSubmit();
    }

    public void SwitchScreens()
    {
        screen1.SetActive(!screen1.activeInHierarchy);
        screen2.SetActive(!screen2.activeInHierarchy);

        // Leaving the first screen submits without the bonus, so the coroutine started by
        // SubmitInfo sends nothing to the server.
        if (!screen1.activeInHierarchy)
            SubmitInfo(false);
    }

    public void SetBirthdate()
    {
        // With the shouldRun guard, storing happens once; later calls do nothing.
        if (shouldRun)
        {
            shouldRun = false;

            // birthday holds the string from the last slider callback or from Awake, not a fresh
            // read of the sliders.
            ExperienceStorage.InitialDOBState = birthday;
            ExperienceStorage.CurrentBirthDay = daySlider.value;
            ExperienceStorage.CurrentBirthMonth = monthSlider.value;
            ExperienceStorage.CurrentBirthYear = yearSlider.value;
            Debug.Log(Mathf.Abs(daySlider.value - daySlider.maxValue) + "-" + Mathf.Abs(monthSlider.value - monthSlider.maxValue) + "-" + Mathf.Abs(yearSlider.value - yearSlider.maxValue));
            // Same mapping as GenderLabel, written out with a log line per case.
            switch (ExperienceStorage.CurrentGenderSelection.name)
            {
                case "Male":
                    ExperienceStorage.InitialGenderState = "Male";
                    Debug.Log("Male");
                    break;

                case "Female":
                    ExperienceStorage.InitialGenderState = "Female";
                    Debug.Log("Female");
                    break;

                case "N/B":
                    ExperienceStorage.InitialGenderState = "Non-Binary";
                    Debug.Log("Non-Binary");
                    break;
            }

            ExperienceStorage.ProfileChange = true;

            // Refreshing the labels also re-runs CheckToUpdateSubmit, which now compares the
            // sliders with the values just stored.
            UpdateDay();
            UpdateMonth();
            UpdateYear();
        }
    }

    public void SubmitInfo(bool withBonus)
    {
        // Stores the choices first, so on the first call the comparison below finds current and
        // initial state equal and leaves ProfileProgress alone. It is set only on a later call,
        // after the choices changed.
        SetBirthdate();
        // Started by name so the single withBonus argument can be passed; dob and gender keep
        // their null defaults.
        StartCoroutine("EXPCatchUpCoroutineAsync", withBonus);

        if (GenderLabel(ExperienceStorage.CurrentGenderSelection.name) != ExperienceStorage.InitialGenderState || Mathf.Abs(daySlider.value - daySlider.maxValue) + "-" + Mathf.Abs(monthSlider.value - monthSlider.maxValue) + "-" + Mathf.Abs(yearSlider.value - yearSlider.maxValue) != ExperienceStorage.InitialDOBState)
            ExperienceStorage.ProfileProgress = true;
    }

    private IEnumerator EXPCatchUpCoroutineAsync(bool withBonus, string dob = null, string gender = null)
    {
        // Nothing is sent until the player is authenticated; without a bonus the coroutine ends
        // right after that wait.
        yield return new WaitUntil(() => ExperienceStorage.Authenticated);

        if (withBonus)
        {
            var getRequestTask = ServerFunctions.GetStateCatchUp().ContinueWith(ServerFunctions.OnRequestResponse);
            yield return new WaitUntil(() => getRequestTask.IsCompleted);

            // A null result stops the coroutine and leaves the popup in place.
            if (getRequestTask.Result == null)
                yield break;

            var requestResponse = getRequestTask.Result;

            ExperienceCatchUpResponse responseData = null;
            if (!requestResponse.isError)
                responseData = requestResponse.result;

            if (responseData != null)
            {
                // A failed validity check marks the response as an error instead of stopping, so
                // the popup below is still shown.
                if (!responseData.CheckResponse())
                    requestResponse.isError = true;
                else
                {
                    // nameof makes the key "Progress"; the popup then shows this post's result
                    // instead of the fetched one.
                    var submitRequestTask = ServerFunctions.PostBucketItem(ServerFunctions.userId, nameof(responseData.Progress), responseData.Progress).ContinueWith(ServerFunctions.OnRequestResponse);
                    yield return new WaitUntil(() => submitRequestTask.IsCompleted);

                    if (submitRequestTask.Result == null)
                        yield break;

                    requestResponse = submitRequestTask.Result;
                }
            }

            // Reached on error responses too. The popup receives whatever result the last response
            // holds, then this popup object is destroyed.
            var popup = Popup.Create("ExperienceCatchUp");
            var popupScript = popup.GetComponent<ExperienceGainPopup>();
            popupScript.UpdateCatchUpBalance(requestResponse.result);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Off console, the clicked object becomes the choice and is the only one tinted white. On
    /// console, obj is a Left or Right arrow: Right steps Male → Female → N/B → Male, and Left
    /// steps the other way.
    /// </summary>
    public void SelectGender(GameObject obj)
    {
        if (SystemInfo.deviceType != DeviceType.Console)
        {
            foreach (GameObject go in genderSelections)
            {
                go.GetComponent<Image>().color = deselectColor;
                // The sprite is cleared as well, leaving deselected buttons as plain tinted
                // images.
                go.GetComponent<Image>().sprite = null;
            }
            obj.GetComponent<Image>().color = Color.white;
        }
        else
        {
            switch (obj.name)
            {
                case "Left":
                    {
                        var current = ExperienceStorage.CurrentGenderSelection;
                        if (current.name == "Male")
                            obj = nonbinaryObj;
                        else if (current.name == "N/B")
                            obj = femaleObj;
                        else if (current.name == "Female")
                            obj = maleObj;
                    }
                    break;
                case "Right":
                    {
                        var current = ExperienceStorage.CurrentGenderSelection;
                        if (current.name == "Male")
                            obj = femaleObj;
                        else if (current.name == "N/B")
                            obj = maleObj;
                        else if (current.name == "Female")
                            obj = nonbinaryObj;
                    }
                    break;
            }
        }

        // On console, an object named neither Left nor Right is stored as given.
        ExperienceStorage.CurrentGenderSelection = obj;
    }
}
