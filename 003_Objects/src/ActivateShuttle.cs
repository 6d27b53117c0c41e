/*
 * Runs a three-slider puzzle where each slider is paired with a button, and a button becomes
 * pressable once its slider reaches its maximum; only the first starts pressable. Awake builds one
 * ShuttleSlider record per index. Update and PressButton move each record between Disabled, Active
 * and Pressed. Each press schedules CheckWinCondition, which completes the task when exactly two
 * buttons are down together. buttonSprites is read by index: 0 for disabled, 1 for active, 2 for
 * pressed.
 */
using Prefabs.UI.Task_Panels.Common;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ActivateShuttle : TaskPanel
{
    [SerializeField] private GameObject[] sliderObjs;
    [SerializeField] private GameObject[] buttons;
    [SerializeField] private Sprite[] buttonSprites;
    [SerializeField] private AudioClip[] sfx;
    [SerializeField] private GamepadTaskHelper gamepadTaskHelper;
    
    /// <summary>
    /// One record per slider, in the same order as sliderObjs and buttons, so PressButton's idx
    /// indexes all three alike.
    /// </summary>
    private List<ShuttleSlider> sliders;
    /// <summary>
    /// Set once the puzzle is solved, so that Update stops re-arming buttons and later checks
    /// return at once.
    /// </summary>
    private bool didWin;
    private bool navSwitched;
    /// <summary>
    /// Kept so OnDisable can unsubscribe the exact delegate that OnEnable added.
    /// </summary>
    private System.Action<GamepadDirection> moveCursor;

    /// <summary>
    /// Needs at least three entries in sliderObjs and buttons, and each button's first child must
    /// carry the light Image.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
    
        sliders = new List<ShuttleSlider>();
    
        Vector2 slider1_initialPos = sliderObjs[0].GetComponent<RectTransform>().anchoredPosition;
        Vector2 slider2_initialPos = sliderObjs[1].GetComponent<RectTransform>().anchoredPosition;
        Vector2 slider3_initialPos = sliderObjs[2].GetComponent<RectTransform>().anchoredPosition;
    
        ShuttleSlider slider1 = new ShuttleSlider();
        slider1.Object = sliderObjs[0];
        slider1.ButtonImage = buttons[0].GetComponent<Image>();
        slider1.LightImage = buttons[0].transform.GetChild(0).GetComponent<Image>();
        slider1.Position = slider1_initialPos;
        slider1.Slider = sliderObjs[0].GetComponent<Slider>();
        // Only the first button can be pressed at the start; the other two stay Disabled, and
        // PressButton ignores them until their sliders are pushed to the end (Update).
        slider1.State = ButtonState.Active;
    
        ShuttleSlider slider2 = new ShuttleSlider();
        slider2.Object = sliderObjs[1];
        slider2.ButtonImage = buttons[1].GetComponent<Image>();
        slider2.LightImage = buttons[1].transform.GetChild(0).GetComponent<Image>();
        slider2.Position = slider2_initialPos;
        slider2.Slider = sliderObjs[1].GetComponent<Slider>();
        slider2.State = ButtonState.Disabled;
    
        ShuttleSlider slider3 = new ShuttleSlider();
        slider3.Object = sliderObjs[2];
        slider3.ButtonImage = buttons[2].GetComponent<Image>();
        slider3.LightImage = buttons[2].transform.GetChild(0).GetComponent<Image>();
        slider3.Position = slider3_initialPos;
        slider3.Slider = sliderObjs[2].GetComponent<Slider>();
        slider3.State = ButtonState.Disabled;
    
        sliders.Add(slider1);
        sliders.Add(slider2);
        sliders.Add(slider3);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        StartCoroutine(CallWithDelay(0f, () =>
        {
            var views = gamepadTaskHelper.GetGameObjects();
            // The handler is added each time the panel is enabled and removed again in OnDisable.
            ControllerHelper.OnMoveCursor += moveCursor = (direction) =>
            {
                if (!views.ContainsKey(direction))
                    return;

                // Every button's NavigationControl is switched off first, so only the chosen
                // target is left on; if the target is null, all stay off.
                foreach (var button in buttons)
                    button.GetComponent<NavigationControl>().enabled = false;

                var nextLocation = gamepadTaskHelper.GetGameObject(direction);
                if (nextLocation == null)
                    return;

                nextLocation.GetComponent<NavigationControl>().enabled = true;
                GameHelper.SetSelectedGameObject(nextLocation);
            };
        }));
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        ControllerHelper.OnMoveCursor -= moveCursor;
    }

    private void Update()
    {
        // A slider pushed to its end switches its button on.
        foreach (ShuttleSlider slider in sliders)
        {
            // After a win, CheckWinCondition leaves every slider Disabled while still at its
            // maximum, so without the didWin guard the next frame would re-activate them.
            if (!didWin && slider.State == ButtonState.Disabled && slider.Slider.value >= slider.Slider.maxValue)
            {
                slider.State = ButtonState.Active;
                slider.ButtonImage.sprite = buttonSprites[1];
            }
        }

        if (!ControllerHelper.IsUsingController || navSwitched)
            return;

        navSwitched = true;
        foreach (ShuttleSlider slider in sliders)
        {
            slider.Slider.interactable = false; //Prevents slider from moving when navigated to by gamepad
        }
    }

    public void PressButton(int idx)
    {
        // The sound plays even when the press is then ignored for a disabled button.
        PlayConfirmSound();

        ShuttleSlider slider = sliders[idx];
        if (slider.State == ButtonState.Disabled) return;

        if (slider.State == ButtonState.Pressed)
        {
            slider.State = ButtonState.Active;
            slider.ButtonImage.sprite = buttonSprites[1];
        }
        else
        {
            slider.State = ButtonState.Pressed;
            slider.ButtonImage.sprite = buttonSprites[2];
        }

        // Each press is checked 0.2 s later, and a check that finds fewer than two pressed
        // releases them. The second button must therefore go down before the first press's check
        // runs: presses at 0.0 s and 0.1 s win at 0.2 s, a gap of 0.3 s does not.
        StartCoroutine(CallWithDelay(0.2f, () => CheckWinCondition()));
    }

    public void SetLight(bool on, Image lightImage)
    {
        lightImage.gameObject.SetActive(on);
    }

    public void CheckWinCondition()
    {
        // The second press's delayed check still arrives after a win; this return makes it do
        // nothing.
        if (didWin) return;

        List<ShuttleSlider> pressedSliders = sliders.Where((s) => { return s.State == ButtonState.Pressed; }).ToList();

        //Win condition not met
        if (pressedSliders.Count != 2)
        {
            // Covers zero, one or three pressed: enabled buttons go back to Active and every light
            // goes off, while Disabled ones stay disabled.
            for (var i = 0; i < sliders.Count; i++)
            {
                var slider = sliders[i];

                if (slider.State != ButtonState.Disabled)
                {
                    slider.State = ButtonState.Active;
                    slider.ButtonImage.sprite = buttonSprites[1];
                }

                slider.LightImage.gameObject.SetActive(false);
            }

            return;
        }

        foreach (ShuttleSlider slider in sliders)
        {
            slider.State = ButtonState.Disabled;
            slider.ButtonImage.sprite = buttonSprites[0];
            slider.LightImage.gameObject.SetActive(false);
        }

        SetLight(true, pressedSliders[0].LightImage);
        SetLight(true, pressedSliders[1].LightImage);
        StartCoroutine(CallWithDelay(0.6f, () => { SetLight(false, pressedSliders[0].LightImage); SetLight(false, pressedSliders[1].LightImage); }));

        // pressedSliders keeps the sliders' order, so this picks the earlier pressed slider unless
        // it is slider 0, and then the other one. Pressed 0 and 2 gives 2, pressed 1 and 2 gives
        // 1, pressed 0 and 1 gives 1.
        int winningSliderIdx = sliders.IndexOf(pressedSliders[sliders.IndexOf(pressedSliders[0]) == 0 ? 1 : 0]);
        ShuttleSlider winningSlider = sliders[winningSliderIdx];
        winningSlider.ButtonImage.sprite = buttonSprites[2];
        winningSlider.State = ButtonState.Pressed;

        didWin = true;

        // The task completes 1.5 s after the win check, after the 0.6 s light flash has ended.
        StartCoroutine(CallWithDelay(1.5f, () => { PlayCorrectSound(); CompleteTask(); }));
    }

    private enum ButtonState
    {
        Disabled,
        Active,
        Pressed
    }

    private class ShuttleSlider
    {
        public GameObject Object { get; set; }
        public Image ButtonImage { get; set; }
        public Image LightImage { get; set; }
        public Vector2 Position { get; set; }
        public Slider Slider { get; set; }
        public ButtonState State { get; set; }
    }
}
