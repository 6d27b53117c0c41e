/*
 * Runs a hold-the-lever charging panel that is one part of a compound task. PullLeverDown sets a
 * flag and a start time; while it is held, each FixedUpdate steps the lever sprite through its
 * frames, raises a charge timer shown on a slider, tints the fill by charge level and, at a timer
 * of 1, reports the part done to CompoundTaskManager once. When the manager's taskComplete is set,
 * the panel completes its task, plays a sound and shrinks itself closed. While released, the
 * charge drains each step, and when the manager's OnlyTaskLeft check passes with the timer between
 * 0.75 and 0.85, the charge speed is halved once.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Prefabs.UI.Task_Panels
{
    public class ChargeReactor_IO : Common.TaskPanel
    {
        [SerializeField] private GameObject lever;
        [SerializeField] private GameObject slider;
        [SerializeField] private GameObject sliderFill;
        [SerializeField] private float chargeSpeed;
        [SerializeField] private Sprite[] leverAnimation;
        /// <summary>
        /// Scales animSpeed, but is divided out again in FixedUpdate, so the frame only depends on
        /// seconds held.
        /// </summary>
        [SerializeField] private int keyFrameRate;
        private float animSpeed;
        private float startTime = 0.0f;
        private bool pullingDown;
        private int animCount;
        private Image leverImage;
        /// <summary>
        /// Charge level that drives both the slider and the fill colour; 1 means fully charged.
        /// </summary>
        private float chargeTimer;
        private bool chargeSpeedHalved;
        private Slider sliderValue;
        private Image sliderFillColor;
        private AudioSource secondaryAudioSource;
        protected override void Awake()
        {
            leverImage = lever.GetComponent<Image>();
            sliderValue = slider.GetComponent<Slider>();
            sliderFillColor = sliderFill.GetComponent<Image>();
            // Separate "Task" audio source for the looping charge sound, so stopping it does not
            // touch other sounds.
            secondaryAudioSource = AudioManager.GetAudioSource("Task");
            
            if (leverImage == null)
                Debug.LogWarning("Image is null");
            if (sliderValue == null)
                Debug.LogWarning("Slider is null");
            if (sliderFillColor == null)
                Debug.LogWarning("Image null");
        }

        protected override void OnEnable()
        {
            if (sliderValue != null)
                sliderValue.value = 0.0f;
            else
                Debug.LogWarning("Slider is null");
            if (leverImage != null)
                leverImage.sprite = leverAnimation[12];
            else
                Debug.LogWarning("Lever image is null");
            if (sliderFillColor != null)
                sliderFillColor.color = Color.yellow;

            // Aspect is preserved only while the lever is pulled (PullLeverDown sets it) and
            // turned off at rest.
            leverImage.preserveAspect = false;
            if (secondaryAudioSource != null)
            {
                secondaryAudioSource.Stop();
            }
        }

        private void FixedUpdate()
        {
            if (pullingDown)
            {
                // Returns before any charging when the lever image or frames are missing.
                if (leverImage == null || leverAnimation == null ||
                    animCount < 0 || animCount >= leverAnimation.Length)
                    return;
                
                animSpeed = (Time.time - startTime) * keyFrameRate;
                // animSpeed / keyFrameRate is just the seconds since the press, clamped to 0..1;
                // e.g. with 13 frames, 0.5 s after the press gives index (int)(0.5 * 12) = 6, and
                // from 1 s on the last frame stays.
                float normalizedAnimSpeed = Mathf.Clamp(animSpeed / keyFrameRate, 0f, 1f);
                int index = (int)(normalizedAnimSpeed * (leverAnimation.Length - 1));
                
                if (AudioManager.Exists() && secondaryAudioSource != null)
                {
                    // Requested on every held step; the released branch and the completion block
                    // stop it.
                    secondaryAudioSource.StartLongSound("Charge_Task", 
                        AudioManager.Get().GetSfx("Charge_Task"));
                }
                    
                
                leverImage.sprite = leverAnimation[index];
                   

                // Adds chargeSpeed per second held; e.g. chargeSpeed 0.25 takes 4 s of holding to
                // reach 1.
                chargeTimer += Time.fixedDeltaTime * chargeSpeed;
                if (sliderValue != null)
                    sliderValue.value = chargeTimer;

                // Colour bands by timer: below 0.5 the colour is left as it was, 0.5–0.8 yellow,
                // 0.8–0.9 orange, 0.9–1 red, 1 and above green.
                if (sliderValue != null && sliderValue.value != null &&
                    (chargeTimer >= 0.5f && chargeTimer < 0.8f))
                    sliderFillColor.color = Color.yellow;
                // only change the fill color after reaching the half way mark  
                else if (sliderValue != null && sliderValue.value != null &&
                         (chargeTimer >= 0.8f && chargeTimer < 0.9f))
                    sliderFillColor.color = new Color(1f, 0.5f, 0f, 1f);
                else if (sliderValue != null && sliderValue.value != null &&
                         (chargeTimer >= 0.9f && chargeTimer < 1f))
                    sliderFillColor.color = Color.red;
                else if (sliderValue != null && sliderValue.value != null &&
                         (chargeTimer >= 1f))
                {
                    sliderFillColor.color = Color.green;
                    // Charged full: the reactor's part of the task is done, once.
                    if (!taskFinished) { taskFinished = true; CompoundTaskManager.Get().CompletePart(); }
                }
                
                // The panel closes only when the manager reports the whole task complete, not on
                // this part's completion alone, and is checked only while the lever is held.
                if (CompoundTaskManager.Cast().taskComplete)
                {
                    _task.CompleteTask();
                    AudioManager.Get().PlayInDevice("Task_Charging_Complete", 
                        AudioManager.Get().GetSfx("Task_Charging_Complete"));
                    
                    if (secondaryAudioSource != null)
                        secondaryAudioSource.Stop();
                    
                    // Shrinks to zero over 0.2 s, then deactivates the object, so OnEnable resets
                    // the slider and lever on the next opening.
                    LeanTween.scale(this.gameObject, new Vector3(0, 0, 0), 0.2f)
                    .setOnComplete(() => this.gameObject.SetActive(false));
                }
            }
            else
            {
                // While released with the timer between 0.75 and 0.85, chargeSpeed is halved
                // once.
                if (CompoundTaskManager.Get().OnlyTaskLeft()
                    && !chargeSpeedHalved
                    && chargeTimer >= 0.75f
                    && chargeTimer <= 0.85f)
                {
                    // e.g. 0.2 becomes 0.1; the flag is not cleared in OnEnable, so the halving
                    // lasts for the life of this component.
                    chargeSpeed = chargeSpeed / 2;
                    chargeSpeedHalved = true;
                }

                // The slider loses 0.025 and the timer 0.02 per fixed step, so the slider empties
                // first; at Unity's default 0.02 s step a full charge of 1 drains in about 1 s,
                // and the next held step sets the slider back to the timer.
                if (sliderValue != null)
                    if (sliderValue != null && sliderValue.value > 0.0f) sliderValue.value -= 0.025f;
                if (chargeTimer > 0.0f) chargeTimer -= 0.02f;
                else
                {
                    // Once drained, the timer is clamped at 0 and the fill returns to yellow.
                    chargeTimer = 0.0f;
                    sliderFillColor.color = Color.yellow;
                }
                
                if (secondaryAudioSource != null)
                    secondaryAudioSource.Stop();
            }
        }
        
        public void PullLeverDown()
        {
            pullingDown = true;
            
            leverImage.preserveAspect = true;
            
            // Each press restarts the lever frames from 0, while the charge carries on from the
            // current chargeTimer.
            startTime = Time.time;
        }
        
        public void ReleaseLever()
        {
            pullingDown = false;
            if(leverAnimation != null && leverAnimation.Length > 12)
                leverImage.sprite = leverAnimation[12]; 
        }
    }
}
