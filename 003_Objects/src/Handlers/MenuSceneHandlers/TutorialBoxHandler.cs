using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using Utilities;
using Handlers.LobbyHandlers;

namespace Handlers.MenuSceneHandlers {
    /// <summary>
    /// Drives the paged tutorial box: the text shown for each page and the left and right arrows
    /// that move between pages.
    /// </summary>
    public class TutorialBoxHandler : MonoBehaviour {
        [SerializeField] private GameObject leftArrow;
        [SerializeField] private GameObject rightArrow;
        public Image leftArrowFill;
        public Image rightArrowFill;
        public Animator leftArrowAnim;
        public Animator rightArrowAnim;
        private Animator animator;
        /// <summary>
        /// Kept as one constant so every use of this string shares a single spelling.
        /// </summary>
        private const string _Active = "active";
        /// <summary>
        /// Index of the page currently shown.
        /// </summary>
        private int sceneIndex;
        [SerializeField] private TextMeshProUGUI sceneText;
        /// <summary>
        /// One entry per tutorial page.
        /// </summary>
        [SerializeField] private string[] tutorialTexts;
        private Color yellow;

        private void Start() {

        }

        private void OnEnable() {

        }

        private void Update() {
            
        }

        private void UpdateArrowAnimators() {

        }

        public void ChangeScene(GameObject sceneObject) {

        }

        public void FillArrow(GameObject sceneObject) {

        }

        public void UnFillArrow(GameObject sceneObject) {

        }

        IEnumerator ShrinkAndGrow(GameObject arrow) {
            yield return null;
        }
    }
}
