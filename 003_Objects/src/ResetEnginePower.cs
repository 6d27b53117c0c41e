using Prefabs.UI.Task_Panels.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Engine reset panel built on TaskPanel, driven by a UI slider with status text, image and
/// colours.
/// </summary>
public class ResetEnginePower : TaskPanel
{
	/// <summary>The panel opens afresh: the engine runs, the power slider full; its first step is to cut the power.</summary>
	protected override void OnEnable()
	{
		base.OnEnable();
		status = 0;
		resetSlider = 1f;
		powerSlider.value = resetSlider;
		ShowStatus();
	}

	/// <summary>Each frame the slider is read for the step it is on.</summary>
	private void Update()
	{
		HandleTask();
	}

	/// <summary>
	/// The slider brought to the value the step asks for (sliderValue) does the step: the slider rests there, the
	/// status moves on (its text, colour and sound); the last step done, the engine is reset and the task completes.
	/// </summary>
	public void HandleTask()
	{
		if (status >= sliderValue.Length || Mathf.Abs(powerSlider.value - sliderValue[status]) > 0.01f)
			return;
		resetSlider = sliderValue[status];
		if (status < sfx.Length && sfx[status] != null)
			audioSource.PlayOneShot(sfx[status]);
		status++;
		ShowStatus();
		if (status == sliderValue.Length)
			CompleteTask();
	}

	/// <summary>The engine's states while its steps are to do, its state once reset, the slider's value each step asks for, and the status colours.</summary>
	public ResetEnginePower()
	{
		working = new[] { "ENGINE RUNNING", "ENGINE OFF" };
		finished = new[] { "ENGINE RESET" };
		sliderValue = new[] { 0f, 1f };
		colors = new[] { Color.red, Color.yellow, Color.green };
	}

	/// <summary>Let go short of a step, the slider slides back to where the last step left it.</summary>
	private void FixedUpdate()
	{
		if (!Input.GetMouseButton(0) && status < sliderValue.Length)
			powerSlider.value = Mathf.MoveTowards(powerSlider.value, resetSlider, 2f * Time.fixedDeltaTime);
	}

	/// <summary>The status text and image show the engine's state.</summary>
	private void ShowStatus()
	{
		statusText.text = status < working.Length ? working[status] : finished[0];
		statusImage.color = colors[status];
	}

	[SerializeField]
	private Slider powerSlider;

	[SerializeField]
	private TextMeshProUGUI statusText;

	[SerializeField]
	private Image statusImage;

	[SerializeField]
	private AudioClip[] sfx;

	[SerializeField]
	private RectTransform mainFrame;

	[SerializeField]
	private Canvas canvas;

	[SerializeField]
	private GamepadTaskHelper gamepadTaskHelper;

	[SerializeField]
	private Image gamepadButton;

	/// <summary>
	/// Stored as an int, so any status value must be a whole number.
	/// </summary>
	private int status;

	private float resetSlider;

	private string[] working;

	private string[] finished;

	private float[] sliderValue;

	private Color[] colors;
}
