/*
 * Checks CategoryHandler's folding. On start a category closes its container and unticks its
 * toggle. Selecting it opens both, and deselecting followed by Collapse hides the container again.
 * The container and toggle are deliberately left open before activation to show that start
 * overrides them.
 */
using Handlers.SettingsHandler;
using UnityEngine;
using Xunit;

namespace Tests.Handlers
{
    public class CategoryHandlerTests
    {
        [Fact]
        public void ACategoryStartsFoldedAndSelectingItTicksItsTabAndShowsItsSettingsUntilAnotherIsChosen()
        {
            var category = UIParts.Prefab<CategoryHandler>("roles category");
            // The container and toggle start open and ticked so that the first frame is seen to
            // fold them.
            category.container.SetActive(true);
            category.toggle.isOn = true;
            category.gameObject.SetActive(true);
            EngineLoop.RunFrame();
            Assert.False(category.container.activeSelf);
            Assert.False(category.toggle.isOn);

            // Selecting the category shows its settings container and ticks its tab toggle.
            category.ChangeSelectedCategory(true);
            Assert.True(category.container.activeSelf);
            Assert.True(category.toggle.isOn);

            // Deselecting alone is not checked; Collapse is what hides the container.
            category.ChangeSelectedCategory(false);
            category.Collapse();
            Assert.False(category.container.activeSelf);
        }
    }
}
