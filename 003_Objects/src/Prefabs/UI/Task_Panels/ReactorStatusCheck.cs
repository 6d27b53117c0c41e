/*
 * Dims each clicked box and completes the task on the third click, playing a check sound. OnEnable
 * restarts the fade animator, resets the count, turns off raycasts and resets the ad spawner.
 */
using UnityEngine;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels
{
    public partial class ReactorStatusCheck : TaskPanel
    {
        [SerializeField] private Image[] boxes;
        [SerializeField] private AudioClip check;
        [SerializeField] private Animator fadeIn;

        private int counter;

        protected override void OnEnable()
        {
            fadeIn.enabled = true;
            ResetBox();
            // Runs after ResetBox and disables raycasts on every Image below the panel, inactive
            // ones included, so any box under it ends up not raycastable.
            DestroyAllClones();
            IronSourceManager.Instance.MinigameAdSpawner.Reset();
        }

        private void ResetBox()
        {
            counter = 0;

            foreach (Image box in boxes)
            {
                box.raycastTarget = true;
            }
        }

        public void Clicked(int boxIndex)
        {

            if (counter == 0)
            {
                boxes[boxIndex].color = new Color(1,1,1, 0.3764706f);
                counter++;
            }
            else if (counter == 1)
            {
                boxes[boxIndex].color = new Color(1,1,1, 0.3764706f);
                counter++;
            }
            else if (counter == 2)
            {
                // The count stays at 2, so later clicks repeat this branch; the same index may be
                // clicked each time.
                boxes[boxIndex].color = new Color(1,1,1, 0.3764706f);
                _gameManager.AudioManager.Play(check);

                CompleteAndClose(1.5f);
            }
        }

        private void DestroyAllClones()
        {
            Image[] allPanels = transform.GetComponentsInChildren<Image>(true);
            foreach (Image panel in allPanels)
            {
                panel.raycastTarget = false;
            }
        }
    }
}
