/*
 * Runs a timing minigame: a needle swings back and forth, and once the button is pressed, every
 * fixed step casts a line along the needle to find which target area it points at. Each new
 * qualifying hit grows a power meter by one step, plays a charge voice prompt and locks out that
 * same area for half a second. When the hit count reaches the configured target, the needle stops,
 * a finish prompt plays and the panel reports a win. Enabling the panel resets the needle, meter,
 * counter and selection.
 */
using System.Collections;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChargingStation_IO : TaskPanel
{
    [System.Serializable]
    protected struct TargetArea
    {
        public Collider2D collider;
        public float angleMin;
        public float angleMax;
    }

    [SerializeField] private GameObject pressedButton;
    [SerializeField] private TargetArea[] targetAreas;
    [SerializeField] private Transform needle;
    [SerializeField] private float needleSpeedIncreaseMultiplier;
    [SerializeField] private Transform needleTriggerPoint;

    [SerializeField] private RectTransform PowerMeterBG;
    [SerializeField] private RectTransform PowerMeter;
    [SerializeField] private byte NumberOfTargetsToWin;

    [SerializeField] private FastSFXGroup sfx;

    private bool isButtonPressed;
    private float needleSpeed;
    private Collider2D lastHitArea;
    private int powerMeterIterationHeight;
    private byte targetsHit = 0;
    protected override void Awake()
    {
        // Height of one meter step: the background height is truncated to an int and then divided
        // by the number of target areas, e.g. 300 / 4 = 75. targetAreas must not be empty, or this
        // integer division throws.
        powerMeterIterationHeight = (int)PowerMeterBG.sizeDelta.y / targetAreas.Length;
        base.Awake();
    }
    protected override void OnEnable()
    {
        // The reset runs before the base enable, so the panel starts from a cleared needle, meter
        // and selection.
        ResetTask();
        base.OnEnable();
    }
    private void FixedUpdate()
    {
        if (isButtonPressed)
            CheckForAreaHits();

        // Euler z lies in 0–360. The one-degree nudges pull the needle toward zero from either
        // side, and entering the 90–270 band reverses the swing, so the needle stays in the upper
        // arc.
        if (needle.localRotation.eulerAngles.z > 90)
        {
            if (needle.localRotation.eulerAngles.z < 270)
                needleSpeed *= -1;
            else
                needle.Rotate(0, 0, 1);
        }
        else
            needle.Rotate(0, 0, -1);

        UpdateNeedle();
    }

    private void Update()
    {
        if (gamepadMode)
        {
            if (selectedButton == null)
                return;

            if (!selectedButton.gameObject.activeInHierarchy)
                EventSystem.current.SetSelectedGameObject(previouslySelectedButton.gameObject);

            if (gamepadIndicatorObject != null)
            {
                gamepadIndicatorObject.SetActive(true);

                gamepadIndicatorObject.transform.position = selectedButton.transform.position;
                RectTransform gamepadIndicatorRectTransform = gamepadIndicatorObject.GetComponent<RectTransform>();
                RectTransform selectedButtonRectTransform = selectedButton.GetComponent<RectTransform>();

                gamepadIndicatorRectTransform.sizeDelta = 
                    new Vector2 (selectedButtonRectTransform.localScale.x * selectedButtonRectTransform.sizeDelta.x + gamepadIndicatorBorderSize, 
                        selectedButtonRectTransform.localScale.y * selectedButtonRectTransform.sizeDelta.y + gamepadIndicatorBorderSize);
            }
        }
    }
    public void ButtonPressed()
    {
        // Only the first press counts. The flag stays set until ResetTask, so area checks keep
        // running every fixed step after the press.
        if (isButtonPressed)
            return;

        StartCoroutine(ButtonSpriteAnimation());
        isButtonPressed = true;
    }
    private IEnumerator ButtonSpriteAnimation()
    {
        pressedButton.SetActive(true);
        yield return new WaitForSeconds(3);
        pressedButton.SetActive(false);
    }

    private void CheckForAreaHits()
    {
        if (needleTriggerPoint == null)
        {
            Debug.LogError("Needle trigger point is missing!");
            return;
        }

        RaycastHit2D[] hits = Physics2D.LinecastAll(needle.transform.position,
                            needleTriggerPoint.transform.position);

        // Only the first matching area scores. Its collider must lie on the line, the needle angle
        // must fall inside its 0–360 range, and it must differ from the area hit last.
        foreach (TargetArea area in targetAreas)
        {
            foreach (RaycastHit2D hit in hits)
            {
                if (area.collider == hit.collider)
                {
                    if (needle.transform.localEulerAngles.z < area.angleMin ||
                        needle.transform.localEulerAngles.z > area.angleMax ||
                        area.collider == lastHitArea)
                        continue;

                    lastHitArea = area.collider;
                    UpdatePowerBar();

                    PlayChargeSound();

                    // Clears lastHitArea after 0.5 s, so the same area can score again on a later
                    // pass.
                    colliderLock = StartCoroutine(RemoveColliderLock());
                    // In the animated path targetsHit has not grown yet at this point.
                    // PowerIncreaseAnimation repeats the check once the count rises.
                    CheckWinCondition();
                    return;
                }
            }
        }
    }

    private void UpdatePowerBar()
    {
        // Coroutines cannot start on an inactive object, so the meter jumps straight to its new
        // height instead.
        if (gameObject.activeInHierarchy)
            StartCoroutine(PowerIncreaseAnimation(powerMeterIterationHeight));
        else
            PowerMeter.sizeDelta = Vector2.up * ((++targetsHit) * powerMeterIterationHeight);
    }

    private IEnumerator PowerIncreaseAnimation(int increase)
    {
        float elapsedTime = 0;
        float speedModifier = 1.65f;

        // Over two seconds the meter grows by about 1.65 × 2 × increase. The final assignment then
        // replaces that growth with exactly targetsHit steps, e.g. 3 hits of 75 gives 225.
        while (elapsedTime < 2f)
        {
            PowerMeter.sizeDelta += Vector2.up * Time.deltaTime * speedModifier * increase;
            elapsedTime += Time.deltaTime;

            yield return null;
        }
        PowerMeter.sizeDelta = Vector2.up * ((++targetsHit) * powerMeterIterationHeight);
        CheckWinCondition();
    }

    private void UpdateNeedle()
    {
        needle.Rotate(0, 0, needleSpeed * Time.deltaTime * needleSpeedIncreaseMultiplier);
    }

    private void PlayChargeSound()
    {
        // ResetTask does not clear pitchValue, so it keeps rising across resets. From the
        // thirteenth hit on (3.25), the base id moves from 0–1 to 1–2.
        pitchValue += 0.25f;
        int randomVoicePrompt = Random.Range(0, 2);
        if (pitchValue > 3f)
            randomVoicePrompt = Random.Range(1, 3);

        // Integer Range excludes its upper bound, so this is a one-in-three chance of shifting the
        // prompt to ids 3–5.
        if (Random.Range(1, 4) >= 3)
            randomVoicePrompt += 3;

        sfx.PlayFromId(randomVoicePrompt);
    }

    private void PlayFinishedSound()
    {
        // Picks a finish prompt id from 3 to 7.
        int randomVoicePrompt = Random.Range(3, 8);

        sfx.PlayFromId(randomVoicePrompt);
    }

    private Coroutine colliderLock;
    private float pitchValue = 0f;

    private IEnumerator RemoveColliderLock()
    {
        yield return new WaitForSeconds(0.5f);

        lastHitArea = null;
        colliderLock = null;
    }

    private void CheckWinCondition()
    {
        if (targetsHit < NumberOfTargetsToWin)
            return;

        // Setting the flag keeps ButtonPressed from starting again, and zeroing the speed halts
        // the swing.
        isButtonPressed = true;

        PlayFinishedSound();

        needleSpeed = 0;
        Win(DidWin());
    }
    private bool DidWin()
    {
        return targetsHit >= NumberOfTargetsToWin;
    }

    public void OnGamepadConnected()
    {

    }

    public void OnGamepadDisconnected(bool closingPanel)
    {

    }

    private void ResetTask()
    {
        needle.transform.localRotation = Quaternion.identity;

        lastHitArea = null;
        targetsHit = 0;

        PowerMeter.sizeDelta = new Vector2(PowerMeter.sizeDelta.x, 0);

        // With the needle back at zero, the negative speed makes the first swing turn toward
        // negative angles.
        needleSpeed = -5;
        isButtonPressed = false;

        if (gamepadIndicatorObject != null)
            gamepadIndicatorObject.SetActive(false);

        ClearSelectedButton();
    }
}
