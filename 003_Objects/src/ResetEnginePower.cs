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
	protected override void OnEnable()
	{
	}

	private void Update()
	{
	}

	public void HandleTask()
	{
	}

	public ResetEnginePower()
	{
	}

	private void FixedUpdate()
	{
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
