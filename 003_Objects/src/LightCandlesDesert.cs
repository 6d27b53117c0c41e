/*
 * Drives a candle-lighting task panel with six flames, one for each of the six crank positions
 * spaced 60 degrees apart. On enable it clears the burning flags and flame timers, builds a single
 * draggable candle item and registers for gamepad events. Each frame it puts out any flame lit
 * more than 45 seconds earlier, then checks the crank against the ending condition. When a gamepad
 * connects, the held candle replaces the crank and the cancel button; when it disconnects, the
 * crank and button come back.
 */
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;

public class LightCandlesDesert : DraggableTaskPanel, GamepadCursor.IGamepadCursor
{
    [SerializeField] private Animator[] flames;
    [SerializeField] private Animator heldFlame;
    [SerializeField] private GameObject heldCandle;

    [SerializeField] private SfxGroup sfx;

    private DraggableItem candleItem;

    private bool[] candlesBurning;
    private float[] flameOnTime;
    private Vector2 candlePos;

    protected override void Awake()
    {
        base.Awake();

        targetFrameworkId = "light_candles_desert";
        // The minimum gamepad time sits just above the 45-second flame lifetime that Update
        // enforces.
        minGamepadTime = 45.5f;

        crankRotations = new float[] { 0f, 60f, 120f, 180f, 240f, 300f };

        initialText = Localization.GetArray("CONTENT_TASK_PANEL_LIGHT_CANDLES_ROTATION");
        ingameText = Localization.GetArray("CONTENT_TASK_PANEL_LIGHT_CANDLES_ROTATION");
        endingText = Localization.GetArray("CONTENT_TASK_PANEL_LIGHT_CANDLES_ROTATION");
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        candlePos = new Vector2(-64f, 0f);

        candleItem = new()
        {
            drop = heldCandle,
            rect = heldCandle.GetComponent<RectTransform>()
        };

        draggableItems = new[] { candleItem };

        candlesBurning = new bool[6];
        flameOnTime = new float[6];

        for (int i = 0; i < 6; i++)
            flames[i].gameObject.SetActive(true);

        heldCandle.SetActive(false);

        GamepadManager.AddGamepadListener(this);
    }

    private void OnDisable()
    {
        GamepadManager.RemoveGamepadListener(this);
    }

    private void Update()
    {
        if (Skipping || !active)
            return;

        for (int i = 0; i < candlesBurning.Length; i++)
        {
            // A zero timestamp marks a flame that is unlit or already out, so it is skipped. A
            // flame lit at time 10 goes out on the first frame after time 55.
            if (flameOnTime[i] != 0f && Time.time - flameOnTime[i] > 45f)
            {
                candlesBurning[i] = false;
                flameOnTime[i] = 0f;
                flames[i].Play("Burning_Off");
                sfx.Stop(0);
            }
        }

        CheckWin();
    }

    private void CheckWin()
    {
        if (SatisfiesEnding(crankRotations, true))
            WinTask();
    }

    public void ChangeCandleGrabbed(bool grabbed)
    {
        heldCandle.transform.localPosition = grabbed ? candlePos : Vector2.zero;
        // The held flame shows only while the candle is grabbed and the candle at the current
        // crank index is burning. crankIndex must stay within 0..5 because there are six flags.
        heldFlame.gameObject.SetActive(grabbed && candlesBurning[crankIndex]);
        if (grabbed)
            heldCandle.transform.SetAsLastSibling();        
    }

    public void OnGamepadConnected()
    {
        cancelButton.interactable = false;
        crank.enabled = false;
        heldCandle.SetActive(true);

        ChangeCandleGrabbed(true);
    }

    public void OnGamepadDisconnected(bool closingPanel)
    {
        cancelButton.interactable = true;
        crank.enabled = true;
        ChangeCandleGrabbed(false);
        heldCandle.SetActive(false);
    }
}
