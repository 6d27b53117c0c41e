/*
 * Runs a six-digit keypad challenge. Each enable clears the entry, generates a random target code
 * shown in targetCodeText, plays scale-in tweens and makes every child button interactable.
 * OnNumberClick handles each button's string: "X" deletes, "E" submits and closes, and anything
 * else is appended. Submitting always disables the buttons, tweens the panel out and calls
 * CompleteTask when the shrink ends, whether or not the code matched.
 */
using System;
using Prefabs.UI.Task_Panels.Common;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels
{
    public class SabotageIO : TaskPanel
    {
        [SerializeField]
        private TextMeshProUGUI displayCodeText;
        [SerializeField]
        private TextMeshProUGUI targetCodeText;
        [SerializeField]
        private GameObject numberss;
        [SerializeField]
        private AudioClip[] sfx;
        [SerializeField]
        private Image gooseArm;
        /// <summary>
        /// Collected on each enable, including inactive children, so that all of them can be
        /// toggled together.
        /// </summary>
        private UnityEngine.UI.Button[] buttons;
        private string displayCode;
        private string targetCode;

        protected override void OnEnable()
        {
            base.OnEnable();
            this.buttons = this.GetComponentsInChildren<UnityEngine.UI.Button>(true);
            this.displayCode = "";
            this.displayCodeText.text = displayCode;
            this.targetCode = this.GenerateTargetCode();
            this.targetCodeText.text = this.targetCode;
            if (this.loggingEnabled)
                Debug.Log(this.targetCode, (UnityEngine.Object)this.xform);
            this.numberss.transform.localPosition = new Vector3(0.0f, -960f, 0.0f);
            this.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
            // Zero-length tweens snap the scale to zero first, so each opening grows from nothing.
            LeanTween.scale(this.numberss, new Vector3(0.0f, 0.0f, 1f), 0.0f);
            LeanTween.scale(this.numberss, new Vector3(1f, 1f, 1f), 0.3f).setEase(LeanTweenType.easeOutExpo);
            LeanTween.scale(this.gooseArm.gameObject.GetComponent<RectTransform>(), new Vector3(0.0f, 0.0f, 1f), 0.0f);
            LeanTween.scale(this.gooseArm.gameObject.GetComponent<RectTransform>(), new Vector3(0.9f, 0.9f, 1f), 0.8f).setEase(LeanTweenType.easeOutElastic);
            LeanTween.scale(this.xformUI, Vector3.one, 0.25f).setEase(LeanTweenType.easeOutBack);

            ChangeInteractable(this.buttons, true);
        }

        private string GenerateTargetCode()
        {
            var code = "";
            for (var index = 0; index < 6; ++index)
                code = index == 0 ? UnityEngine.Random.Range(1, 10).ToString() : code + UnityEngine.Random.Range(0, 10);
            return code;
        }

        public void OnNumberClick(string x)
        {
            Debug.Log(x);
            // Triggers the pressed button's own Animator, found at child 1 then child 0 of the
            // selected object.
            if (EventSystem.current.currentSelectedGameObject != null)
                EventSystem.current.currentSelectedGameObject.transform.GetChild(1).transform.GetChild(0).gameObject.GetComponent<Animator>().SetTrigger("Pressed");
            switch (x)
            {
                case "X":
                    AudioManager.PlaySFX(this.sfx[1], 0.7f, 1f);
                    if (this.displayCode.Length <= 0)
                        break;
                    // Drops the last character; an empty entry is left as it is.
                    this.displayCode = this.displayCode.Substring(0, this.displayCode.Length - 1);
                    break;
                case "E":
                    // Entries shorter than six digits skip both outcome branches but still fall
                    // through to close the panel.
                    if (this.displayCode.Length == 6)
                    {
                        if (this.displayCode == this.targetCode)
                            this.gooseArm.GetComponent<Animator>().SetTrigger("Check");
                        else
                            AudioManager.PlaySFX(this.sfx[2], 1f, 1f);
                    }
                    ChangeInteractable(this.buttons, false);
                    LeanTween.scale(this.numberss, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInExpo);
                    LeanTween.scale(this.gooseArm.gameObject.GetComponent<RectTransform>(), new Vector3(0.7f, 0.7f, 1f), 0.2f).setEase(LeanTweenType.easeInExpo);
                    LeanTween.scale(this.xformUI, Vector3.zero, 0.15f).setEase(LeanTweenType.easeInExpo).setOnComplete((Action)(() => CompleteTask()));
                    break;
                default:
                    // Input past six characters is ignored.
                    if (this.displayCode.Length >= 6)
                        break;
                    this.displayCode += x;
                    break;
            }
            // The display is refreshed after every key, including a submit.
            this.displayCodeText.text = this.displayCode;
        }

        private void ChangeInteractable(UnityEngine.UI.Button[] buttons, bool status)
        {
            foreach (var button in buttons)
                button.interactable = status;
        }
    }
}
