/*
 * Runs a timed fake restart on a camera computer panel. Enabling the panel caches the Image and
 * Animator components of the assigned loading and blue screen objects, hides the loading images,
 * puts the goose sprite on the security camera view and drops any restart handle left over.
 * OnClickRestart starts the LoadBlueScreen coroutine, which plays a startup sound, shows the
 * loading animation after 1 s, swaps it for the loading bars 3 s later, and shows the blue death
 * screen with a long alert 4 s after that. Disabling the panel hides all three images again.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Prefabs.UI.Task_Panels
{
    public class CameraComputer_IO : Common.TaskPanel
    {
        [SerializeField] private Button resetButton;
        
        [Header("Sprite")]
        [SerializeField] private Sprite blueDeathSprite;
        [SerializeField] private Sprite blueLoadingScreen;
        [SerializeField] private Sprite gooseScreen;

        [Header("GameObject")]
        [SerializeField] private GameObject blueDeathScreen;
        [SerializeField] private GameObject loadingAnimation;
        [SerializeField] private GameObject loadingBars;
        [SerializeField] private GameObject securityCamera;
        
        [Header("SFX")]
        [SerializeField] private AudioClip resetButtonSFX;
        [SerializeField] private AudioClip pcStartingSFX;
        [SerializeField] private AudioClip loadCompleteSFX;
        
        /// <summary>
        /// Handle of the running LoadBlueScreen coroutine, kept so a new click or a re-enable can
        /// stop it; null when none is running.
        /// </summary>
        private Coroutine resettingCamera;
        private Animator loadingAnimator;
        
        /// <summary>
        /// Cached Image components; each stays null when its object is unassigned or has no Image,
        /// and every later use checks for that.
        /// </summary>
        private Image getImageInBlueDeathScreen;
        private Image getImageInLoadingAnimation;
        private Image getImageInLoadingBars;
         
        /// <summary>
        /// Hashed once so SetBool on the loading Animator takes an int id instead of a string on
        /// each call.
        /// </summary>
        private static readonly int Load = Animator.StringToHash("Load");
        
        protected override void OnEnable()
        {
            // Each lookup is guarded, so a missing reference only logs a warning and leaves the
            // cached field null.
            if (loadingAnimation != null)
            {
                getImageInLoadingAnimation = loadingAnimation.GetComponent<Image>();
                loadingAnimator = loadingAnimation.GetComponent<Animator>();
                if (getImageInLoadingAnimation != null)
                {
                    // Hidden on enable; only the coroutine turns it on.
                    getImageInLoadingAnimation.enabled = false;
                }
                else
                {
                    Debug.LogWarning("Loading Animation not assigned.");
                }
            }
            else
            {
                Debug.LogWarning("Loading Animation not assigned.");
            }
            
            if (loadingBars != null)
            {
                getImageInLoadingBars = loadingBars.GetComponent<Image>();
                if (getImageInLoadingBars != null)
                {
                    getImageInLoadingBars.enabled = false;
                }
                else
                {
                    Debug.LogWarning("Loading Bars not assigned.");
                }
            }
            else
            {
                Debug.LogWarning("Loading Bars not assigned.");
            }


            // Only cached here, not hidden; OnDisable is what turns this image off.
            if (blueDeathScreen != null)
                getImageInBlueDeathScreen = blueDeathScreen.GetComponent<Image>();
            else
                Debug.LogWarning("Blue Death Screen not assigned.");

            if (securityCamera != null)
            {
                Image img = securityCamera.GetComponent<Image>();
                if (img != null)
                {
                    if (gooseScreen != null)
                        img.sprite = gooseScreen;
                    else
                        Debug.LogWarning("Goose Screen not assigned.");
                }
                else
                {
                    Debug.LogWarning("Security Camera does not have an Image component.");
                }
            }
            else
            {
                Debug.LogWarning("Security Camera not assigned.");
            }
            
            // Clearing the handle lets the next OnClickRestart start from an empty state.
            if (resettingCamera != null)
            {
                StopCoroutine(resettingCamera);
                resettingCamera = null;
            }
        }

        public void OnClickRestart()
        {
            // The Animator is switched on before the coroutine sets its Load flag.
            if (loadingAnimator != null)
                loadingAnimator.enabled = true;
          
            // Stopping the old run first means repeated clicks restart the sequence from the
            // beginning instead of running two overlapping ones.
            if (resettingCamera != null)
                StopCoroutine(resettingCamera);

            resettingCamera = StartCoroutine(LoadBlueScreen());
        }

        private IEnumerator LoadBlueScreen()
        { 
            
            if (AudioManager.Exists() && pcStartingSFX != null)
            {
                AudioManager.Get().PlayInDevice("PC_Starting", pcStartingSFX);
            }
            
            // Timeline from the click: startup sound at 0 s, loading animation at 1 s, loading
            // bars at 4 s, blue screen and alert at 8 s.
            yield return new WaitForSeconds(1);

            
            if (getImageInLoadingAnimation != null)
                getImageInLoadingAnimation.enabled = true;

            if (loadingAnimator != null)
                loadingAnimator.SetBool(Load, true);
            
            yield return new WaitForSeconds(3);
            
            // The animation image is hidden in the same step the bars appear, so only one loading
            // visual shows at a time.
            if (getImageInLoadingAnimation != null)
                getImageInLoadingAnimation.enabled = false;
            if (getImageInLoadingBars != null)
                getImageInLoadingBars.enabled = true;
            
            yield return new WaitForSeconds(4);

            if (getImageInBlueDeathScreen != null)
                getImageInBlueDeathScreen.enabled = true;

            AudioManager.Get().LongAlert();
        }

        /// <summary>
        /// The cached references are kept; only the images are hidden, so the next opening starts
        /// from the goose camera view.
        /// </summary>
        private void OnDisable()
        {
            if (getImageInLoadingAnimation != null)
                getImageInLoadingAnimation.enabled = false;
            if (getImageInLoadingBars != null)
                getImageInLoadingBars.enabled = false;
            if (getImageInBlueDeathScreen != null)
                 getImageInBlueDeathScreen.enabled = false;
        }
        
    }
}
