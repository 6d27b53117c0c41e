/*
 * Plays the medical report task. On opening an unfinished task, the sign fades in and the buttons
 * fade out over 0.3 s. Clicked completes the task once, reverses both fades and plays the report
 * clip. Pending tweens on both objects are cancelled before each new pair so that fades do not
 * overlap.
 */
using Data;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Prefabs.UI.Task_Panels
{
    public class MedicalReport : TaskPanel
    {
        [SerializeField] private GameObject buttonsParent;
        [SerializeField] private GameObject sign;
        [SerializeField] private AudioClip audioClip;
        [SerializeField] private AudioClip[] sfx;
        private Button[] buttons;

        protected override void OnEnable()
        {
            base.OnEnable();

            LeanTween.cancel(sign, false);
            LeanTween.cancel(buttonsParent, false);

            if (!_task.IsComplete)
            {
                sign.GetComponent<CanvasGroup>().alpha = 0f;
                LeanTween.alphaCanvas(sign.GetComponent<CanvasGroup>(), 1f, 0.3f).setFrom(0);

                buttonsParent.GetComponent<CanvasGroup>().alpha = 1f;
                LeanTween.alphaCanvas(buttonsParent.GetComponent<CanvasGroup>(), 0f, 0.3f).setFrom(1);
                
                DataManager.Instance.audioManager.PlaySFX(Enums.Sound.ToggleOn);
            }
        }

        /// <summary>
        /// Guarded by IsComplete, so clicks after completion change nothing.
        /// </summary>
        public void Clicked()
        {
            if (!_task.IsComplete)
            {
                _task.CompleteTask();
                LeanTween.cancel(sign, false);
                LeanTween.cancel(buttonsParent, false);
                sign.GetComponent<CanvasGroup>().alpha = 1f;
                LeanTween.alphaCanvas(sign.GetComponent<CanvasGroup>(), 0f, 0.3f).setFrom(1);

                buttonsParent.GetComponent<CanvasGroup>().alpha = 0f;
                LeanTween.alphaCanvas(buttonsParent.GetComponent<CanvasGroup>(), 1f, 0.3f).setFrom(0);

                DataManager.Instance.audioManager.PlaySFX(Enums.Sound.MedReport, audioClip);
            }
        }
        
        /// <summary>
        /// Plays one clip chosen at random from sfx; Random.Range with int bounds excludes the
        /// upper bound, so every index can be picked, and the array must not be empty.
        /// </summary>
        public void PlayCheckSfx()
        {
            DataManager.Instance.audioManager.PlaySFX(Enums.Sound.MedCheck, sfx[Random.Range(0, sfx.Length)]);
        }
    }
}
