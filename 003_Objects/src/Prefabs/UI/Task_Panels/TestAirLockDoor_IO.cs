/*
 * Drives a five-lever switch panel in which the player holds a lever down until its animation
 * reaches a state tagged Pulled, which lights the matching LED. The task completes once all five
 * LEDs show the lit sprite. PullLeverDown starts tracking one lever at a time, FixedUpdate polls
 * that lever through CheckLeverDown, and ReleaseLever stops the tracking and snaps the lever back.
 * leverDown keeps a lever from being credited twice, and OnEnable clears all state through
 * ResetIO.
 */
using Photon.Pun;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels
{
    public class TestAirLockDoor_IO : TaskPanel
    {
        [SerializeField] private GameObject[] levers;
        [SerializeField] private GameObject[] leds;
        [SerializeField] private Sprite[] ledSprites;
        [SerializeField] private AudioClip[] sfx;

        private bool[] leverDown;
        private bool isCheckingLever;
        private GameObject activeLever;
        private Animator activeAnim;

        protected override void OnEnable()
        {
            base.OnEnable();

            ResetIO();
        }

        private void ResetIO()
        {
            // Holds one flag per lever, indexed by the lever's name minus one; its five entries
            // match the fixed loop in CheckWinCondition.
            leverDown = new[] {false, false, false, false, false};
            isCheckingLever = false;
            activeLever = null;
            foreach (var i in levers)
            {
                i.GetComponent<RectTransform>().rotation = Quaternion.identity;
                i.GetComponent<Animator>().enabled = false;
                // Snaps the handle, child 1, back onto the position of child 0.
                i.transform.GetChild(1).position = i.transform.GetChild(0).position;
            }

            foreach (var i in leds)
            {
                i.GetComponent<Button>().interactable = false;
                i.GetComponent<Image>().sprite = ledSprites[0];
            }
        }

        private void FixedUpdate()
        {
            if (isCheckingLever) CheckLeverDown(activeLever, activeAnim);
        }

        public void PullLeverDown(GameObject obj)
        {
            // Ignored while another lever is being tracked, so only one lever can count at a time.
            if (!isCheckingLever)
            {
                isCheckingLever = true;
                activeLever = obj;
                activeAnim = activeLever.GetComponent<Animator>();
                activeAnim.enabled = true;
                SceneManager.Instance.SystemSFXPlayerInScene.PlayOneShot(sfx[0]);
            }
        }

        public void ReleaseLever(GameObject obj)
        {
            // Only the lever being tracked can end the tracking; releases from any other lever are
            // ignored.
            if (isCheckingLever && activeLever && obj == activeLever)
            {
                isCheckingLever = false;
                activeAnim.enabled = false;
                activeLever.GetComponent<RectTransform>().rotation = Quaternion.identity;
                activeLever.transform.GetChild(1).position = activeLever.transform.GetChild(0).position;
                SceneManager.Instance.SystemSFXPlayerInScene.PlayOneShot(sfx[2]);
            }
        }

        private void CheckLeverDown(GameObject pulledLever, Animator pulledAnim)
        {
            // Lever objects must be named 1 to 5, so a lever named "3" maps to leverDown[2] and
            // leds[2]; a non-numeric name makes int.Parse throw.
            var index = int.Parse(pulledLever.name);

            if (!leverDown[index - 1])
            {
                if (activeAnim.GetCurrentAnimatorStateInfo(0).IsTag("Pulled"))
                {
                    leverDown[index - 1] = true;
                    // Every lever is reset here, but isCheckingLever stays set, so polling
                    // continues until ReleaseLever; the leverDown flag keeps the credit from
                    // repeating.
                    foreach (var lever in levers)
                    {
                        lever.GetComponent<RectTransform>().rotation = Quaternion.identity;
                        lever.GetComponent<Animator>().enabled = false;
                        lever.transform.GetChild(1).position = lever.transform.GetChild(0).position;
                    }

                    var led = leds[index - 1];
                    led.GetComponent<Image>().sprite = ledSprites[1];
                    led.SetActive(true);

                    SceneManager.Instance.SystemSFXPlayerInScene.PlayOneShot(sfx[1]);

                    if (CheckWinCondition())
                    {
                        TaskManager.TaskComplete("TestAirLockDoor_IO");
                    }
                }
            }
        }

        private bool CheckWinCondition()
        {
            for (int i = 0; i < 5; i++)
            {
                // Success is judged by LED sprite names rather than by leverDown, so any LED
                // showing a sprite named like the lit one counts.
                if (!leds[i].GetComponent<Image>().sprite.name.Equals(ledSprites[1].name)) return false;
            }

            return true;
        }
    }
}
