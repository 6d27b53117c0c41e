using UnityEngine;


namespace Handlers.MenuSceneHandlers {
    /// <summary>
    /// A topic button in the tutorial menu. The tutorial it stands for is set per instance in the
    /// inspector.
    /// </summary>
    public class TutorialButtonHandler : MonoBehaviour{
        [SerializeField] private GameObject highlight;
        [SerializeField] private GameObject highlightedBorder;
        [SerializeField] public EClippyTutorialState tutorialType;

        public void SelectButton(bool select) {
        }

        public void OnButtonPressed() {
        }
    }
}
