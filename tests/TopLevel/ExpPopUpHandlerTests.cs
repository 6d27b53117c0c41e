/*
 * Builds the experience pop-up with three gender options and a submit button that starts not
 * interactable, then checks the day slider, the submit unlock and the XP catch-up text. Results
 * depend on static ExperienceStorage values, which the test sets and then resets in finally so
 * later tests start from empty state.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.TopLevel
{
    public class ExpPopUpHandlerTests
    {
        [Fact]
        public void MovingABirthdaySliderShowsTheDayAndUnlocksSubmitOnceAndTheCatchUpGrowsWithGamesAndProfile()
        {
            GameObject go = Frames.Inactive("ExpPopUp");
            var popup = go.AddComponent<ExpPopUpHandler>();
            Parts.Fill(popup);
            GameObject Option(string name) { var o = Parts.Child(popup, name); o.AddComponent<Image>(); return o; }
            popup.maleObj = Option("Male");
            popup.femaleObj = Option("Female");
            popup.nonbinaryObj = Option("N/B");
            popup.submitButton = Parts.Child(popup, "submit").AddComponent<MainUIButtonHandler>();
            popup.submitButton.gameObject.AddComponent<Image>();
            popup.submitButton.button = popup.submitButton.gameObject.AddComponent<Button>();
            // Starting false lets the test see the day update unlock it.
            popup.submitButton.buttonInteractable = false;
            go.SetActive(true);
            try
            {
                // On activation Male is the default selection, both in shared storage and in the
                // pop-up.
                Assert.Same(popup.maleObj, ExperienceStorage.CurrentGenderSelection);
                Assert.Equal("Male", popup.genderSelected);
                popup.daySlider.value = 21;
                popup.UpdateDay();
                Assert.Equal("10", popup.birthDay.text);
                Assert.True(popup.submitButton.buttonInteractable);
                Assert.True(popup.submitButton.isLarge);
                Assert.NotNull(GameObject.Find("ProfileComplete"));

                // With no stored birthday or gender and no bonus, base and bonus read the same,
                // +108.
                popup.CatchUpXP(0);
                Assert.Equal(("+108 XP", "+108 XP"), (popup.baseXPText.text, popup.bonusXPText.text));
                ExperienceStorage.InitialDOBState = "10-12-100";
                ExperienceStorage.InitialGenderState = "Male";
                ExperienceStorage.BonusXP = 1200;
                // With a stored date, gender and a 1200 bonus, 40 games give +430 base and +645
                // bonus.
                popup.CatchUpXP(40);
                Assert.Equal(("+430 XP", "+645 XP"), (popup.baseXPText.text, popup.bonusXPText.text));
            }
            finally
            {
                Object.DestroyImmediate(go);
                // The popup canvas singleton is destroyed as well so it does not carry into other
                // tests.
                Object.DestroyImmediate(PopupCanvas.Instance.gameObject);
                ExperienceStorage.CurrentGenderSelection = null;
                ExperienceStorage.InitialDOBState = ExperienceStorage.InitialGenderState = "";
                ExperienceStorage.BonusXP = 0;
            }
        }
    }
}
