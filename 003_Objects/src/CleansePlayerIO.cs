using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using Photon.Pun;

public partial class CleansePlayerIO : Prefabs.UI.Task_Panels.Common.TaskPanel {
    public delegate void TestStarted();
    public event TestStarted OnTestStarted;
    public delegate void IOActive(bool newActive);
    public event IOActive OnIOActive;

    #region Inspector Variables
    [Header("Component Dependencies")]

    [SerializeField]
    private GameObject gooseDisplay;

    /// <summary>
    /// Each entry pairs a bar, its number text and the bar's full height in pixels.
    /// </summary>
    [Tooltip("The amount of elements must match how many meters there are.")]
    [SerializeField]
    private MeterDisplay[] meters;

    // How many interations it takes for the meter bar to go fill from the beginning to the end
    [SerializeField]
    private uint meterBarInterations;

    // The image component of the Scan button
    [SerializeField]
    private Image scanButton;

    // The TextMesh component of the cooldownText text
    [SerializeField]
    private TMP_Text cooldownText;

    // Holds all the sfx that this panel uses
    [SerializeField]
    private SfxGroup sfx;

    #endregion

    #region Private Variables
    // True when all 5 meters are updating
    private bool meterIsRunning = false;

    // Is the task running
    private bool isRunning;

    // Is the target within range
    private bool targetInRange;

    // References to the coroutines being used
    private Coroutine runAllMetersCoroutine;
    private Coroutine runMeterCoroutine;
    #endregion

    // Structure is used to reduce clutter when dealing with meter UI
    [Serializable]
    private struct MeterDisplay {
        public RectTransform transform;
        public TMP_Text text;
        public int maxHeight;
    }

    // Sets the cooldownText's text
    public void SetCooldown(string newCooldown) {
        this.cooldownText.text = newCooldown;
    }

    // Receives a boolean to see if the target is within range and starts or resets the task
    public void SetTargetInRange(bool newTargetInRange) {
        this.targetInRange = newTargetInRange;

        // Start if the target is in range
        if (this.targetInRange) {
            this.StartTest();

        // When NOT in range, reset the task
        } else {
            // A reset happens only while meters are running, so leaving range when idle leaves the
            // cooldown display alone.
            if (this.meterIsRunning) this.ResetTask();
        }
    }

    // Called when the target changes
    public void TargetChanged() {
        this.ResetTask();
    }

    protected override void OnEnable() {
        // Whenever it's enabled, it's restarted.
        this.ResetTask(true);
    }

    // Clear variables
    private void OnDisable() {
        this.ResetTask(true);
    }

    // Stops coroutines, resets UI element values
    private void ResetTask(bool skipButtonCheck = false) {
        // A non-forced reset runs only for the local player in a room while the button is usable.
        // OnEnable and OnDisable pass true to bypass this and always clear the panel.
        if (!skipButtonCheck && (!this.scanButton.GetComponent<Button>().interactable || !this.IsLocalPlayer() || !PhotonNetwork.InRoom)) return;

        // Stop all meters from rising
        this.StopAllVisualCoroutines();
        this.meterIsRunning = false;

        // Fix bugged cooldown visuals
        this.scanButton.raycastTarget = true;
        this.scanButton.color = Color.white;
        // Visual index 0 is taken as the idle look of the button, restoring it after cooldown
        // visuals changed it.
        this.scanButton.sprite = this.scanButton.GetComponent<ObjectVisualsUpdater>().GetVisualData(0).image;

        // Make the button usable again (meters are reset)
        this.scanButton.GetComponent<Button>().interactable = true;
        this.cooldownText.gameObject.SetActive(false);

        // Reset meter GUIs
        for (var i = 0; i < this.meters.Length; i++) {
            this.meters[i].text.text = "";
            // Only the height is zeroed; the width set in the editor is kept.
            this.meters[i].transform.sizeDelta = new Vector2(this.meters[i].transform.sizeDelta.x, 0);
        }
    }
    
    // Handles what happens when the Scan button gets pressed
    public void ButtonPressed() {
        if (!this.scanButton.GetComponent<Button>().interactable) return;

        // EndTask does nothing unless SetIsRunning(true) was called earlier. It runs before the
        // event so the button is already locked when network code takes over.
        this.EndTask();

        // Have networks take over this from here (animation, visuals, ect.)
        this.OnTestStarted();
    }

    // Sets all UI to work with the CleansePlayerIO task
    public void StartTest() {
        if (!this.targetInRange || this.meterIsRunning) return;

        // The flag is set even when the button is not interactable. Further in-range calls then
        // return early until a reset clears it, so a scan cannot restart during cooldown.
        this.meterIsRunning = true;
        if (!this.scanButton.GetComponent<Button>().interactable) return;

        this.scanButton.GetComponent<Button>().interactable = false;

        // Run at the same time
        this.runAllMetersCoroutine = StartCoroutine(this.RunAllMeters());
    }

    // Called after button is pressed & once the meters have clones (running)
    public void EndTask() {
        if (!this.isRunning) return;

        this.scanButton.GetComponent<Button>().interactable = false;
        this.cooldownText.gameObject.SetActive(false);
        // Let the networks take over (Cooldown logic, disbale networked UI)
        this.OnIOActive(this.isRunning);
    }

    // Handles what happens during meter filling animation
    private IEnumerator RunAllMeters() {
        // Reset the meters before they start
        this.ResetTask();
        this.meterIsRunning = true;

        // Run each meter at the same time
        for (int i = 0; i < this.meters.Length; i++) {
            // All meter coroutines start in the same frame, so the meters rise together.
            this.runMeterCoroutine = StartCoroutine(this.UpdateMeter(this.meters[i].transform, this.meters[i].text, this.meters[i].maxHeight));
        }
        yield break;
    }

    // Runs one meter
    private IEnumerator UpdateMeter(RectTransform meter, TMP_Text meterText, float maxHeight) {
        float interations = 0f;
        float numberValue = 0f;

        // Calculate how to fill up the meter and how many times meterBarInterations will go into 100 & update the UI in a linear fashion
        float fillPerInteration = (float)(100.0 / this.meterBarInterations);
        float heightPerFill = maxHeight * fillPerInteration / 100f;

        // Each frame draws the height and number for the current step before advancing. With
        // meterBarInterations = 50, each step adds 2 and maxHeight * 0.02 of height, so the last
        // frame in the loop shows 98 at 49/50 height. The code after the loop snaps the bar to
        // full.
        while (interations < this.meterBarInterations) {
            meterText.text = ((int)numberValue).ToString();
            // Increase the text and bar display per interation
            meter.sizeDelta = new Vector2(meter.sizeDelta.x, heightPerFill * interations);
            numberValue += fillPerInteration;
            interations++;
            yield return null;
        }
        // Because inherent rounding, coroutine ends abruptly by a 1 value, this check removes it
        if (numberValue == 99) {
            meterText.text = ((int)numberValue + 1).ToString();
            // Both branches force the bar to exactly maxHeight, so any float drift in
            // heightPerFill never leaves a bar short or over.
            meter.sizeDelta = new Vector2(meter.sizeDelta.x, maxHeight);
        // Or just finalizes it
        } else {
            meterText.text = ((int)numberValue).ToString();
            meter.sizeDelta = new Vector2(meter.sizeDelta.x, maxHeight);
        }
        yield break;
    }
    // Stop all bar UI animations (used when restarting the task)
    private void StopAllVisualCoroutines() {
        if (this.runAllMetersCoroutine != null) StopCoroutine(this.runAllMetersCoroutine);
        if (this.runMeterCoroutine != null) StopCoroutine(this.runMeterCoroutine);
    }

    // Getter methods
    public uint GetMeterBarInterations() {
        return this.meterBarInterations;
    }

    public int NumberOfMeterBars() {
        return this.meters.Length;
    }

    // Setter methods
    public void SetIsRunning(bool newIsRunning) {
        this.isRunning = newIsRunning;
    }

    public bool GetIsRunning() {
        return this.isRunning;
    }

    // Gamepads are not supported for this task.
    public new void OnGamepadConnected() { }
    public new void OnGamepadDisconnected(bool closingPanel) { }
}
