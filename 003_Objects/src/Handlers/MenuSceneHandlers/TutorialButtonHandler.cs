/*
 * A menu button for one tutorial. SelectButton shows or hides its highlight and highlighted border
 * together. Pressing it records the tutorial state on Clippy and asks the menu scene handler to
 * start the matching tutorial.
 */
using UnityEngine;


namespace Handlers.MenuSceneHandlers {
    public class TutorialButtonHandler : MonoBehaviour{
        [SerializeField] private GameObject highlight;
        [SerializeField] private GameObject highlightedBorder;
        /// <summary>
        /// Decides which tutorial a press starts, and is copied to Clippy.currentTutorialState.
        /// </summary>
        [SerializeField] public EClippyTutorialState tutorialType;

        public void SelectButton(bool select) {
            if (highlight != null) highlight.SetActive(select);
            if (highlightedBorder != null) highlightedBorder.SetActive(select);
        }

        /// <summary>Starts the button's tutorial (the goose's, the duck's, else the fun one) in a tutorial room.</summary>
        public void OnButtonPressed() {
            ETutorialType tutorial = tutorialType switch {
                EClippyTutorialState.GooseTutorial => ETutorialType.Goose,
                EClippyTutorialState.DuckTutorial => ETutorialType.Duck,
                _ => ETutorialType.Fun
            };
            // The state is recorded before the menu scene handler is asked to start the tutorial.
            Clippy.currentTutorialState = tutorialType;
            MenuSceneHandler.Instance.Tutorial(tutorial);
        }
    }
}
