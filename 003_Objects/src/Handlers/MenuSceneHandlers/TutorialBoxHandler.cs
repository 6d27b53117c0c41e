/*
 * Pages through tutorial texts in a box, one string per page, turned by clicking the arrows or by
 * the arrow keys. sceneIndex is the shared page cursor: OnEnable resets it to the first page, and
 * ChangeScene moves it within the bounds of tutorialTexts. ShowPage writes the current text and
 * then shows each arrow only while a page lies that way. Hovering fills an arrow yellow and
 * leaving empties it, and a clicked arrow that is still visible briefly shrinks.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using Utilities;
using Handlers.LobbyHandlers;

namespace Handlers.MenuSceneHandlers {
    public class TutorialBoxHandler : MonoBehaviour {
        [SerializeField] private GameObject leftArrow;
        [SerializeField] private GameObject rightArrow;
        public Image leftArrowFill;
        public Image rightArrowFill;
        public Animator leftArrowAnim;
        public Animator rightArrowAnim;
        private Animator animator;
        /// <summary>
        /// Bool parameter name shared by the box's animator and both arrow animators.
        /// </summary>
        private const string _Active = "active";
        private int sceneIndex;
        [SerializeField] private TextMeshProUGUI sceneText;
        [SerializeField] private string[] tutorialTexts;
        private Color yellow;

        private void Start() {
            animator = GetComponent<Animator>();
            // Colour used for a hovered arrow's fill.
            yellow = new Color(1f, 0.85f, 0.2f);
            // On the first enable, OnEnable runs before Start while animator is still null; this
            // call shows the page again once it is fetched.
            ShowPage();
        }

        /// <summary>The box opens on its first page.</summary>
        private void OnEnable() {
            sceneIndex = 0;
            if (animator != null) animator.SetBool(_Active, true);
            ShowPage();
        }

        /// <summary>The arrow keys turn the pages too.</summary>
        private void Update() {
            // For example, on page 0 of 3, Left does nothing and Right moves to page 1.
            if (Input.GetKeyDown(KeyCode.LeftArrow) && sceneIndex > 0) ChangeScene(leftArrow);
            else if (Input.GetKeyDown(KeyCode.RightArrow) && tutorialTexts != null && sceneIndex < tutorialTexts.Length - 1) ChangeScene(rightArrow);
        }

        /// <summary>Each arrow plays while there is a page its way.</summary>
        private void UpdateArrowAnimators() {
            // With 3 texts, last is 2, so the right arrow shows on pages 0 and 1; with no texts,
            // both arrows hide.
            int last = tutorialTexts == null ? 0 : tutorialTexts.Length - 1;
            if (leftArrow != null) leftArrow.SetActive(sceneIndex > 0);
            if (rightArrow != null) rightArrow.SetActive(sceneIndex < last);
            // SetBool is only called on animators that are active and enabled.
            if (leftArrowAnim != null && leftArrowAnim.isActiveAndEnabled) leftArrowAnim.SetBool(_Active, sceneIndex > 0);
            if (rightArrowAnim != null && rightArrowAnim.isActiveAndEnabled) rightArrowAnim.SetBool(_Active, sceneIndex < last);
        }

        /// <summary>The arrow pressed turns one page its way.</summary>
        public void ChangeScene(GameObject sceneObject) {
            if (tutorialTexts == null || tutorialTexts.Length == 0) return;
            // An object that is neither arrow leaves the index as it is but still refreshes the
            // page.
            if (sceneObject == leftArrow) sceneIndex = Mathf.Max(0, sceneIndex - 1);
            else if (sceneObject == rightArrow) sceneIndex = Mathf.Min(tutorialTexts.Length - 1, sceneIndex + 1);
            ShowPage();
            // The pulse runs only on an arrow still visible after the turn; for example, the right
            // arrow does not pulse once the last page hides it.
            if (sceneObject != null && sceneObject.activeInHierarchy) StartCoroutine(ShrinkAndGrow(sceneObject));
        }

        /// <summary>The arrow under the pointer fills yellow.</summary>
        public void FillArrow(GameObject sceneObject) {
            // Objects other than the two arrows have no fill and are ignored.
            Image fill = sceneObject == leftArrow ? leftArrowFill : sceneObject == rightArrow ? rightArrowFill : null;
            if (fill == null) return;
            fill.fillAmount = 1f;
            fill.color = yellow;
        }

        public void UnFillArrow(GameObject sceneObject) {
            Image fill = sceneObject == leftArrow ? leftArrowFill : sceneObject == rightArrow ? rightArrowFill : null;
            if (fill != null) fill.fillAmount = 0f;
        }

        private void ShowPage() {
            // An index past the texts leaves the previous text showing.
            if (sceneText != null && tutorialTexts != null && sceneIndex < tutorialTexts.Length) sceneText.text = tutorialTexts[sceneIndex];
            UpdateArrowAnimators();
        }

        /// <summary>
        /// Scales the arrow to 90% for a tenth of a second, then back to full size.
        /// </summary>
        IEnumerator ShrinkAndGrow(GameObject arrow) {
            arrow.transform.localScale = Vector3.one * 0.9f;
            yield return new WaitForSeconds(0.1f);
            arrow.transform.localScale = Vector3.one;
        }
    }
}
