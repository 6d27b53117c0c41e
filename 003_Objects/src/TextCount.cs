/*
 * Animates a displayed integer toward a target one step at a time. SetTarget stores the target and
 * restarts the timing clock. Each frame, Update redraws the text and tint. While the values
 * differ, it moves Current one step once the step delay has passed.
 */
using UnityEngine;

public class TextCount : MonoBehaviour
{
    [SerializeField] public UnityEngine.UI.Text TextUI;
    [SerializeField] public UnityEngine.UI.Image ImageRef;

    public int Target;
    /// <summary>
    /// The value on screen. It trails Target unless the animation is skipped or the object is
    /// inactive.
    /// </summary>
    private int Current;

    private float EnabledTime;
    private float UpdateTime;

    private float LastUpdate;

    public void SetTarget(int TargetValue, bool SkipAnimation = false)
    {
        Target = TargetValue;

        switch (SkipAnimation)
        {
            case true:
                Current = TargetValue;
                break;
        }

        // An inactive object gets no Update calls, so its value jumps straight to the target. An
        // active one restarts both clocks, so the delay curve starts over.
        switch (gameObject.activeInHierarchy)
        {
            case true:
                EnabledTime = Time.time;
                LastUpdate = Time.time;
                break;
            default:
                Current = Target;
                break;
        }
    }
    

    // Update is called once per frame
    void Update()
    {
        switch (Current)
        {
            // Both at zero: the text is blanked and the icon hidden.
            case 0 when Target == 0:
                TextUI.enabled = true;
                TextUI.text = "";
                ImageRef.enabled = false;
                return;
            // Shown value zero but target not: only a white icon, and stepping still continues
            // below.
            case 0:
                ImageRef.enabled = true;
                TextUI.enabled = false;
                ImageRef.color = Color.white;
                break;
            default:
                TextUI.enabled = true;
                TextUI.text = Current.ToString();
                ImageRef.enabled = true;
                // Red while counting down (shown above target), green while counting up.
                switch (Current > Target)
                {
                    case true:
                        ImageRef.color = new Color(1f, 0.4f, 0.4f, 1.0f);
                        break;
                    default:
                        ImageRef.color = new Color(0.4f, 1f, 0.4f, 1.0f);
                        break;
                }

                break;
        }

        switch (Target == Current)
        {
            case true:
                return;
        }
        // Delay before the next step, in seconds. Example: 0 s after SetTarget gives 1, clamped to
        // 0.6. At 1.8 s it gives 0.4. From 2.7 s on it stays at 0.1, so long runs speed up.
        UpdateTime = Mathf.Clamp(1 - (Time.time - EnabledTime) / 3.0f, 0.1f, 0.6f) * 1f;

        float diff = Time.time - LastUpdate;
        float delayFraction = diff;

        // One step per elapsed delay, toward the target. LastUpdate resets so the next step waits
        // a full delay again.
        switch (Target == Current,  delayFraction >= UpdateTime)
        {
            case (false, true):
                LastUpdate = Time.time;
                Current += Current < Target ? 1 : -1;
                break;

            default:
                return;
        }
    }
}
