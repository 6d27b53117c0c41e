/*
 * Runs the cargo bay lever. PullLeverDown starts a frame-by-frame pull that FixedUpdate steps
 * through, changing the lever and LED sprites together and playing a click on each step. When the
 * lever reaches its last frame, UpdateCanOpenStatus either opens the door after a 0.2 s delay, if
 * SetCargoBayDoorStatus allowed it, or shows a countdown and lets ReleaseLever reset the lever.
 * For a completed task or an Imposter player the pull is skipped, and OpenSpaceDoor shows the
 * lever already down.
 */
using Managers.GameManagers;
using Managers;
using Prefabs.UI.Task_Panels.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Data;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Prefabs.UI.Task_Panels
{
    public partial class OpenCargoBay_IO : TaskPanel
    {
        [SerializeField] private GameObject lever;
        [SerializeField] private Sprite[] leverAnimation;
        [SerializeField] private GameObject led;
        [SerializeField] private Sprite[] ledSprite;
        [SerializeField] private int keyFrameRate;
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private AudioClip[] sfx;

        private float animSpeed;
        private bool pullingDown;
        private int animCount;
        private float startTime;
        private Image leverImage;

        private bool isDown;
        private bool canOpenSpaceDoor;

        protected override void Awake()
        {
            base.Awake();
            
            // The condition reduces to: task complete or local player is Imposter. The listener
            // calls OpenSpaceDoor, which reads leverImage, a field set only in OnEnable.
            if (_task.IsComplete || (!_task.IsComplete && GameManager.Instance.localPlayerMainRole == Enums.Role.Imposter)) 
                _task.OnCompletedTask.AddListener(() => OpenSpaceDoor());
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            leverImage = lever.GetComponent<Image>();

            if (_task.IsComplete || (!_task.IsComplete && GameManager.Instance.localPlayerMainRole == Enums.Role.Imposter)) OpenSpaceDoor();
        }


        private void FixedUpdate()
        {
            if (pullingDown)
            {
                if (!_task.IsComplete)
                {
                    if (Time.time - startTime > animSpeed)
                    {
                        leverImage.sprite = leverAnimation[animCount];
                        animCount++;
                        startTime = Time.time;

                        // The first step also plays sfx[0]; every step plays sfx[1], so the array
                        // needs two clips.
                        if (animCount == 1)
                            DataManager.Instance.audioManager.PlaySFX(Enums.Sound.CargoBay, sfx[0]);

                        DataManager.Instance.audioManager.PlaySFX(Enums.Sound.CargoBay, sfx[1]);
                        
                        // animCount was just incremented, so the LED uses the same index as the
                        // lever frame set above.
                        led.GetComponent<Image>().sprite = ledSprite[animCount - 1];
                    }

                    pullingDown = animCount <= 11;
                    
                    // After the step that shows frame 10, animCount is 11; isDown stops
                    // UpdateCanOpenStatus from running again on later ticks.
                    if (animCount == 11 && !isDown)
                        UpdateCanOpenStatus();
                }
            }
        }


        public void SetCargoBayDoorStatus(bool status)
        {
            canOpenSpaceDoor = status;
        }
        
        private void OpenSpaceDoor()
        {
            // Jumps straight to the final frame (index 10) when the pull did not finish, then
            // reports progress and completion.
            if (animCount != 11)
            {
                animCount = 11;
                leverImage.sprite = leverAnimation[10];
                led.GetComponent<Image>().sprite = ledSprite[10];
            }
            
            _task.IncrementProgress();
            _task.CompleteTask();
        }


        //Animation
        public void PullLeverDown()
        {
            startTime = Time.time;
            pullingDown = true;
        }

        /// <summary>
        /// Letting go before the end, or at the end while the door may not open yet, puts the lever
        /// back to the first frame. Once the door opens the lever stays down.
        /// </summary>
        public void ReleaseLever()
        {
            if (!isDown)
            {
                animCount = 0;
                leverImage.sprite = leverAnimation[0];
                led.GetComponent<Image>().sprite = ledSprite[0];
                pullingDown = false;
            }
        }
        
        private void UpdateCanOpenStatus()
        {
            isDown = true;
            
            if (canOpenSpaceDoor)
            {
                // The delayed call checks IsComplete again, since the task may have completed
                // during the 0.2 s wait.
                var _delay = LeanTween.delayedCall(0.2f, () =>
                {
                    if (_task.IsComplete) return;

                    Detector.TaskInteraction(_task);

                    GameManager.Instance.detectorsManager.cargoDoorDetector.setStageClogged();
                    var cargoBayDoor = GameObject.FindGameObjectWithTag("CargoBayDoor");
                    // The door object is found by its tag and needs a ShipDoorSetState component.
                    cargoBayDoor.GetComponent<ShipDoorSetState>().ForceState(DoorStates.Closed);

                    GameManager.Instance.NetworkSetCargoBayDoorActionState(true);
                    
                    OpenSpaceDoor();
                });
            }
            else
            {
                // Remaining time is unclogTimestamp plus 10 s minus now, shown as minutes and
                // zero-padded seconds: 7 s left gives "0:07". With a null timestamp every part is
                // null and the text is just ":".
                var dif = GameManager.Instance.detectorsManager.cargoDoorDetector.unclogTimestamp?.AddSeconds(10) - System.DateTime.Now;
                text.text = ((int?)dif?.Minutes).ToString() + ":" + (dif?.Seconds < 10 ? "0" + dif?.Seconds : dif?.Seconds.ToString());
                text.gameObject.SetActive(true);
                // Clearing isDown lets ReleaseLever put the lever back to its first frame.
                isDown = false;
            }
        }
    }
}
