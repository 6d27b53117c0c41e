/*
 * Runs a four-slider calibration task: each slider starts at 150, that value is stored as its
 * target, and the slider is then pushed a random number of steps up or down. Update blinks the
 * pulse images and colours each door light by how close its slider is to its stored target,
 * latching a lights flag once the slider comes within 1 of it. OnRelease checks that all four
 * flags are latched, then turns every light green and closes the panel. The flags are cleared only
 * in OnEnable.
 */
using System.Collections.Generic;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Prefabs.UI.Task_Panels
{
	public class DoorCalibaration : TaskPanel
	{
		[SerializeField]
		private Image[] doorLights;

		[SerializeField]
		private Slider[] sliders;

		[SerializeField]
		private Image[] pulses;

		[SerializeField]
		private GamepadTaskHelper gamepadTaskHelper;

		/// <summary>
		/// Target value for each slider, in the same order as sliders; filled in OnEnable and read
		/// by Update.
		/// </summary>
		private List<float> sliderValueAtRandom;

		protected override void OnEnable()
		{
			base.OnEnable();
			tag = "Doors";
			doorLights[0].color = Color.red;
			doorLights[1].color = Color.red;
			doorLights[2].color = Color.red;
			doorLights[3].color = Color.red;
			pulses[0].color = new Color(pulses[0].color.r, pulses[0].color.g, pulses[0].color.b, 0.3f);
			// Pulses 1 to 3 take their colour from pulse 0, so all four share pulse 0's RGB at
			// alpha 0.3.
			pulses[1].color = new Color(pulses[0].color.r, pulses[0].color.g, pulses[0].color.b, 0.3f);
			pulses[2].color = new Color(pulses[0].color.r, pulses[0].color.g, pulses[0].color.b, 0.3f);
			pulses[3].color = new Color(pulses[0].color.r, pulses[0].color.g, pulses[0].color.b, 0.3f);
			lights[0] = false;
			lights[1] = false;
			lights[2] = false;
			lights[3] = false;
			sliders[0].value = 150f;
			sliders[1].value = 150f;
			sliders[2].value = 150f;
			sliders[3].value = 150f;
			sliderValueAtRandom = new List<float>();
			foreach (var slider in sliders)
			{
				// shiftSteps is a whole number from 0 to 19; each loop below moves the slider at most 10
				// steps, so any shiftSteps above 10 still stops at a 10-step shift.
				int shiftSteps = (int)(Random.value * 20f);
				float stepCount = 0f;
				// The value is recorded before the shift, so each slider is moved off its own mark.
				sliderValueAtRandom.Add(slider.value);
				// With every slider set to 150 above, 140 is not below 0 and 160 is not above 300,
				// so the edge branches are not taken and the coin flip below picks the direction.
				if (Mathf.RoundToInt(slider.value) - 10 < 0)
				{
					// The loop bound is read from slider.value on each pass, so it moves along
					// while the slider is being set; when the slider takes each value, a
					// shiftSteps of 5 sets 150 to 154 in turn and leaves it at 154, 19 leaves it
					// at 168, and 0 leaves it at 150.
					for (int i = Mathf.RoundToInt(slider.value); i < Mathf.RoundToInt(slider.value) + 10; i++)
					{
						if (stepCount < (float)shiftSteps)
						{
							slider.value = i;
						}
						stepCount += 1f;
					}
				}
				else if (Mathf.RoundToInt(slider.value) + 10 > 300)
				{
					for (int j = Mathf.RoundToInt(slider.value); j > Mathf.RoundToInt(slider.value) - 10; j--)
					{
						if (stepCount < (float)shiftSteps)
						{
							slider.value = j;
						}
						stepCount += 1f;
					}
				}
				else if (Random.value > 0.5f)
				{
					for (int k = Mathf.RoundToInt(slider.value); k < Mathf.RoundToInt(slider.value) + 10; k++)
					{
						if (stepCount < (float)shiftSteps)
						{
							slider.value = k;
						}
						stepCount += 1f;
					}
				}
				else
				{
					for (int l = Mathf.RoundToInt(slider.value); l > Mathf.RoundToInt(slider.value) - 10; l--)
					{
						if (stepCount < (float)shiftSteps)
						{
							slider.value = l;
						}
						stepCount += 1f;
					}
				}
			}
		}

		private void Update()
		{
			if (gamepadTaskHelper != null)
			{
				gamepadTaskHelper.VerifyState(true);
			}
			// Each pulse loses 1.5 alpha per second, so from 0.3 it empties in 0.2 seconds and is
			// refilled to 0.3 below, giving a steady blink.
			pulses[0].color = new Color(pulses[0].color.r, pulses[0].color.g, pulses[0].color.b, pulses[0].color.a - Time.deltaTime * 1.5f);
			pulses[1].color = new Color(pulses[1].color.r, pulses[1].color.g, pulses[1].color.b, pulses[1].color.a - Time.deltaTime * 1.5f);
			pulses[2].color = new Color(pulses[2].color.r, pulses[2].color.g, pulses[2].color.b, pulses[2].color.a - Time.deltaTime * 1.5f);
			pulses[3].color = new Color(pulses[3].color.r, pulses[3].color.g, pulses[3].color.b, pulses[3].color.a - Time.deltaTime * 1.5f);
			if (pulses[0].color.a <= 0f)
			{
				pulses[0].color = new Color(pulses[0].color.r, pulses[0].color.g, pulses[0].color.b, 0.3f);
			}
			if (pulses[1].color.a <= 0f)
			{
				pulses[1].color = new Color(pulses[0].color.r, pulses[0].color.g, pulses[0].color.b, 0.3f);
			}
			if (pulses[2].color.a <= 0f)
			{
				pulses[2].color = new Color(pulses[0].color.r, pulses[0].color.g, pulses[0].color.b, 0.3f);
			}
			if (pulses[3].color.a <= 0f)
			{
				pulses[3].color = new Color(pulses[0].color.r, pulses[0].color.g, pulses[0].color.b, 0.3f);
			}
			// Within 10 of the target the lerp factor, 90 divided by the distance, is at least 9
			// and Color.Lerp clamps it to 1, so the light is fully green; 158 against 150 gives
			// 11.25. A distance of 0 gives an infinite factor, still green. Beyond 10 the light is
			// plain red.
			if (Mathf.RoundToInt(sliders[0].value) >= sliderValueAtRandom[0] - 10f && Mathf.RoundToInt(sliders[0].value) <= sliderValueAtRandom[0] + 10f)
			{
				doorLights[0].color = Color.Lerp(Color.red, Color.green, 90f / Mathf.Abs(Mathf.RoundToInt(sliders[0].value) - sliderValueAtRandom[0]));
				// Once set, a flag stays true even if the slider moves away again, since Update
				// never clears it.
				if (!lights[0] && (Mathf.RoundToInt(sliders[0].value) >= sliderValueAtRandom[0] - 1f && Mathf.RoundToInt(sliders[0].value) <= sliderValueAtRandom[0] + 1f))
				{
					lights[0] = true;
				}
			}
			else
			{
				doorLights[0].color = Color.red;
			}
			if (Mathf.RoundToInt(sliders[1].value) >= sliderValueAtRandom[1] - 10f && Mathf.RoundToInt(sliders[1].value) <= sliderValueAtRandom[1] + 10f)
			{
				doorLights[1].color = Color.Lerp(Color.red, Color.green, 90f / Mathf.Abs(Mathf.RoundToInt(sliders[1].value) - sliderValueAtRandom[1]));
				if (!lights[1] && (Mathf.RoundToInt(sliders[1].value) >= sliderValueAtRandom[1] - 1f && Mathf.RoundToInt(sliders[1].value) <= sliderValueAtRandom[1] + 1f))
				{
					lights[1] = true;
				}
			}
			else
			{
				doorLights[1].color = Color.red;
			}
			if (Mathf.RoundToInt(sliders[2].value) >= sliderValueAtRandom[2] - 10f && Mathf.RoundToInt(sliders[2].value) <= sliderValueAtRandom[2] + 10f)
			{
				doorLights[2].color = Color.Lerp(Color.red, Color.green, 90f / Mathf.Abs(Mathf.RoundToInt(sliders[2].value) - sliderValueAtRandom[2]));
				if (!lights[2] && (Mathf.RoundToInt(sliders[2].value) >= sliderValueAtRandom[2] - 1f && Mathf.RoundToInt(sliders[2].value) <= sliderValueAtRandom[2] + 1f))
				{
					lights[2] = true;
				}
			}
			else
			{
				doorLights[2].color = Color.red;
			}
			if (Mathf.RoundToInt(sliders[3].value) >= sliderValueAtRandom[3] - 10f && Mathf.RoundToInt(sliders[3].value) <= sliderValueAtRandom[3] + 10f)
			{
				doorLights[3].color = Color.Lerp(Color.red, Color.green, 90f / Mathf.Abs(Mathf.RoundToInt(sliders[3].value) - sliderValueAtRandom[3]));
				if (!lights[3] && (Mathf.RoundToInt(sliders[3].value) >= sliderValueAtRandom[3] - 1f && Mathf.RoundToInt(sliders[3].value) <= sliderValueAtRandom[3] + 1f))
				{
					lights[3] = true;
				}
			}
			else
			{
				doorLights[3].color = Color.red;
			}
		}

		/// <summary>
		/// The win check runs here rather than in Update, so completion happens at a release, not
		/// while a slider is being dragged.
		/// </summary>
		public void OnRelease()
		{
			pulses[0].color = new Color(pulses[0].color.r, pulses[0].color.g, pulses[0].color.b, 0.3f);
			pulses[1].color = new Color(pulses[0].color.r, pulses[0].color.g, pulses[0].color.b, 0.3f);
			pulses[2].color = new Color(pulses[0].color.r, pulses[0].color.g, pulses[0].color.b, 0.3f);
			pulses[3].color = new Color(pulses[0].color.r, pulses[0].color.g, pulses[0].color.b, 0.3f);
			if (WinCondition())
			{
				CompleteGame();
			}
		}

		private bool WinCondition()
		{
			// True only after every one of the four sliders has been within 1 of its target at
			// some point since the panel opened.
			return lights[0] && lights[1] && lights[2] && lights[3];
		}

		private void CompleteGame()
		{
			// Forces all four lights green before closing, whatever colour Update last gave them.
			doorLights[0].color = Color.green;
			doorLights[1].color = Color.green;
			doorLights[2].color = Color.green;
			doorLights[3].color = Color.green;
			CompleteAndClose();
		}
	}
}
