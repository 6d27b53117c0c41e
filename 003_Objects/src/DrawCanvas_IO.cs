/*
 * Runs a painting task. A brush image follows the mouse or the gamepad cursor, and strokes are
 * handed to DrawTextureHandler as segments in coordinates normalised to the canvas rect. Strokes
 * above the top edge, over the colour swatches, change the brush colour. The amount of paint
 * needed to finish is the canvas area times an input-dependent goal minus the handler's
 * _minPaintPercent; it is set on enable and recomputed whenever a gamepad connects or disconnects.
 * In gamepad mode the brush is picked or released each frame depending on how far its tip has
 * moved.
 */
using Prefabs.UI.Task_Panels.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DrawCanvas_IO : Prefabs.UI.Task_Panels.Common.DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
{
	[Header("Task")]
	[SerializeField] private DrawTextureHandler drawTextureHandler;
	[SerializeField] private Image brush;
	[SerializeField] private Image brushTip;
	[SerializeField] private Slider paintPercentageSlider;
	[SerializeField] private Button completeButton;
	[SerializeField] private ColorPicker[] colorPickers;
	/// <summary>
	/// Multiplied by the handler's MinDrawDistance to get the gamepad travel threshold in
	/// normalised canvas units.
	/// </summary>
	[SerializeField] private float baseMinDrawDistance;

	[SeparatorAttribute("Sound", true)]
	[SerializeField] private AudioClip selectPaintSfx;
	/// <summary>
	/// Goals are fractions of the canvas area. Example: a mouse goal of 0.6 with _minPaintPercent
	/// at 0.1 gives 0.5, which is 240000 on an 800×600 rect.
	/// </summary>
	private const float GAMEPAD_PAINT_PERCENTAGE = 0.2f;
	private const float MOUSE_PAINT_PERCENTAGE = 0.6f;
	private const float CHANGE_COLOR_SFX_VOLUME = 0.5f;

	private float paintCompletePercentage;

	[Serializable]
	private struct ColorPicker
	{
		public Image image;
		public Color color;
	}

	private Prefabs.UI.Task_Panels.Common.DraggableTaskPanel.DraggableItem draggableItem;
	private Vector3 brushStartPosition;
	private bool isDrawing;
	private Vector2 lastDrawPosition;
	/// <summary>
	/// Recomputed every gamepad frame, so the threshold shrinks as the canvas fills.
	/// </summary>
	private float scaledDrawDistance;
	
	private Coroutine openingDelayCoroutine;

	protected override void Awake()
	{
		base.Awake();
		// Awake starts from the goal for the current input type; UpdatePaintCompletePercentage
		// switches it once a gamepad connects or disconnects.
		paintCompletePercentage = (IsGamepadConnected() ? GAMEPAD_PAINT_PERCENTAGE : MOUSE_PAINT_PERCENTAGE) - drawTextureHandler._minPaintPercent;
		UpdateMinDrawDistance();
		draggableItem = SetupDraggableItem();
		brushStartPosition = brush.transform.position;
	}

	protected override void OnEnable()
	{
		// Reset comes before the threshold is computed, so the threshold uses the handler's
		// current rect.
		drawTextureHandler.Reset();
		Rect rect = drawTextureHandler.GetRect();
		drawTextureHandler.minPaintedPercent = rect.width * rect.height * paintCompletePercentage;
		draggableItem = SetupDraggableItem();

		// set the default color
		SelectBrushColor(0);
		
		// Change task panel
		ChangeTaskPanel(!taskFinished);
	}
	private void OnDisable()
	{
		// Refresh task panel
		ChangeTaskPanel(taskFinished);
        TimeManager.SetTaskTimeModifier(1);
	}

	private void Update()
	{
		if (IsActive)
		{
			if (IsGamepadConnected())
			{
				// Example: at Percentage 0.25 this gives 0.75, so the threshold is 0.75 ×
				// baseMinDrawDistance.
				drawTextureHandler.MinDrawDistance = 1f - drawTextureHandler.Percentage;
				scaledDrawDistance = drawTextureHandler.MinDrawDistance * baseMinDrawDistance;

				if (draggableItem != null)
				{

					Vector2 directionPosition = lastDrawPosition;
					directionPosition.y = 1.0f - directionPosition.y;
					// Rotates Vector2.down toward twice the cursor's screen position minus the
					// last draw point with its y mirrored to 1 − y.
					brush.transform.rotation = Quaternion.FromToRotation(Vector2.down, -(directionPosition) + (gamepadCursor.selectedScreenPosition * new Vector2(2, 2)));
					drawTextureHandler.cursorEndPosition = new Vector2(brushTip.transform.position.x, brushTip.transform.position.y);
					// Dividing by the rect's width and height gives normalised canvas coordinates,
					// the same space as lastDrawPosition.
					drawTextureHandler.DrawPoint(lastDrawPosition, new Vector2(brushTip.transform.position.x / canvasRect.rect.width, brushTip.transform.position.y / canvasRect.rect.height));

					directionPosition = brushTip.transform.position;
					directionPosition.x /= canvasRect.rect.width;
					directionPosition.y /= canvasRect.rect.height;

					float distance = Vector2.Distance(lastDrawPosition, directionPosition);

					// lastDrawPosition only moves when the tip travels past the threshold, so slow
					// drift builds up until it crosses. Example: base 0.1 at Percentage 0.5 means
					// more than 5% of the canvas. A shorter move releases the brush and stops the
					// particles.
					if (distance > scaledDrawDistance)
					{
						// Play SFX
						AudioInstance sfx = AudioPlayer.PlaySFX(selectPaintSfx);
						sfx.PlayNoReset();

						PickBrush();
						lastDrawPosition = directionPosition;
						CheckToChangeColors(lastDrawPosition);
					}
					else
					{
						ReleaseBrush();
					}
				}
			}
			else if (isDrawing)
			{

				// cursorEndPosition takes the tip's previous position before the tip jumps to the
				// mouse.
				if (MainCursor.Is_SC_Enabled)
                {
					drawTextureHandler.cursorEndPosition = new Vector2(brushTip.transform.position.x, brushTip.transform.position.y);
					brushTip.transform.position = Input.mousePosition;
				}

				brush.transform.position = Input.mousePosition;

				Vector2 currentDrawPosition = Input.mousePosition;
				currentDrawPosition.x /= canvasRect.rect.width;
				currentDrawPosition.y /= canvasRect.rect.height;

				// lastDrawPosition only advances when DrawPoint returns true; otherwise the next
				// frame draws from the same start point.
				if (drawTextureHandler.DrawPoint(lastDrawPosition, currentDrawPosition))
				{

					CheckToChangeColors(currentDrawPosition);
					
					if (MainCursor.Is_SC_Enabled)
                    {
                        Vector2 directionPosition;
						// Pixel offsets from the mouse chosen by the sign of SC_CursorDir's y:
						// (-80,145) when it is positive, (-95,-145) otherwise.
						directionPosition = ((MainCursor.SC_CursorDir.normalized.y > 0) ? (Vector2)Input.mousePosition + new Vector2(-80, 145) : (Vector2)Input.mousePosition + new Vector2(-95, -145));
						brush.transform.rotation = Quaternion.FromToRotation(Vector2.down, new Vector2(directionPosition.x - brush.transform.position.x, directionPosition.y - brush.transform.position.y));
                    }
                    else
                    {
						Vector2 directionPosition = lastDrawPosition;
						directionPosition.y = 1.0f - directionPosition.y;
						brush.transform.rotation = Quaternion.FromToRotation(Vector2.down, -(directionPosition) + currentDrawPosition);
					}

					lastDrawPosition = currentDrawPosition;
				}
			}
		}
		else
		{
			// When IsActive is false, the brush still tracks the mouse.
			brush.transform.position = Input.mousePosition;
			Vector2 currentDrawPosition = Input.mousePosition;
			currentDrawPosition.x /= canvasRect.rect.width;
			currentDrawPosition.y /= canvasRect.rect.height;
			drawTextureHandler.cursorEndPosition = new Vector2(brushTip.transform.position.x, brushTip.transform.position.y);
			// Start and end are the same, so a single point is drawn at the cursor.
			drawTextureHandler.DrawPoint(currentDrawPosition, currentDrawPosition);

			Vector2 directionPosition = ((MainCursor.SC_CursorDir.normalized.y > 0) ? (Vector2)Input.mousePosition + new Vector2(-80, 145) : (Vector2)Input.mousePosition + new Vector2(-95, -145));
			brush.transform.rotation = Quaternion.FromToRotation(Vector2.down, new Vector2(directionPosition.x - brush.transform.position.x, directionPosition.y - brush.transform.position.y));
			brushTip.transform.position = Input.mousePosition;
		}
	}

	private void CheckToChangeColors(Vector2 currentDrawPosition)
	{
		// The swatch row sits above the canvas top, at y ≥ 1.035. The x bands map to pickers 0 to
		// 4, so five entries are needed, and the gaps between bands select nothing. Example: x 0.3
		// falls in 0.21 to 0.35, which is picker 1.
		if (currentDrawPosition.y >= 1.035f)
		{
			if (currentDrawPosition.x >= 0.035f && currentDrawPosition.x <= 0.175f)
			{
				Color deltaColor = drawTextureHandler.brushColor - colorPickers[0].color;

				// Alpha is ignored. The sound and the selection only happen when the colour
				// actually changes, so hovering over the current swatch does nothing.
				if ((Math.Abs(deltaColor.r) + Math.Abs(deltaColor.g) + Math.Abs(deltaColor.b)) != 0)
				{
					// Play colow switch SFX
					AudioInstance sfx = AudioPlayer.PlaySFX(selectPaintSfx);
					// Plays at half volume, reaching an eighth of gameDistance.
					sfx.SetRangeMode(volume: CHANGE_COLOR_SFX_VOLUME, maxDistance:gameDistance * 0.125f);
					sfx.PlayNoReset();

					SelectBrushColor(0);
				}
			}
			else if (currentDrawPosition.x >= 0.21f && currentDrawPosition.x <= 0.35f)
			{
				Color deltaColor = drawTextureHandler.brushColor - colorPickers[1].color;

				if ((Math.Abs(deltaColor.r) + Math.Abs(deltaColor.g) + Math.Abs(deltaColor.b)) != 0)
				{
					// Play colow switch SFX
					AudioInstance sfx = AudioPlayer.PlaySFX(selectPaintSfx);
					sfx.SetRangeMode(volume: CHANGE_COLOR_SFX_VOLUME, maxDistance:gameDistance * 0.125f);
					sfx.PlayNoReset();

					SelectBrushColor(1);
				}
			}
			else if (currentDrawPosition.x >= 0.39f && currentDrawPosition.x <= 0.555f)
			{
				Color deltaColor = drawTextureHandler.brushColor - colorPickers[2].color;

				if ((Math.Abs(deltaColor.r) + Math.Abs(deltaColor.g) + Math.Abs(deltaColor.b)) != 0)
				{
					// Play colow switch SFX
					AudioInstance sfx = AudioPlayer.PlaySFX(selectPaintSfx);
					sfx.SetRangeMode(volume: CHANGE_COLOR_SFX_VOLUME, maxDistance:gameDistance * 0.125f);
					sfx.PlayNoReset();

					SelectBrushColor(2);
				}
			}
			else if (currentDrawPosition.x >= 0.58f && currentDrawPosition.x <= 0.72f)
			{
				Color deltaColor = drawTextureHandler.brushColor - colorPickers[3].color;

				if ((Math.Abs(deltaColor.r) + Math.Abs(deltaColor.g) + Math.Abs(deltaColor.b)) != 0)
				{
					// Play colow switch SFX
					AudioInstance sfx = AudioPlayer.PlaySFX(selectPaintSfx);
					sfx.SetRangeMode(volume: CHANGE_COLOR_SFX_VOLUME, maxDistance:gameDistance * 0.125f);
					sfx.PlayNoReset();

					SelectBrushColor(3);
				}
			}
			else if (currentDrawPosition.x >= 0.78f && currentDrawPosition.x <= 0.92f)
			{
				Color deltaColor = drawTextureHandler.brushColor - colorPickers[4].color;

				if ((Math.Abs(deltaColor.r) + Math.Abs(deltaColor.g) + Math.Abs(deltaColor.b)) != 0)
				{
					// Play colow switch SFX
					AudioInstance sfx = AudioPlayer.PlaySFX(selectPaintSfx);
					sfx.SetRangeMode(volume: CHANGE_COLOR_SFX_VOLUME, maxDistance:gameDistance * 0.125f);
					sfx.PlayNoReset();

					SelectBrushColor(4);
				}
			}
		}
	}

	private void PickBrush()
	{
		// Only the first call while not drawing does anything: it moves the brush onto its first
		// child and switches on the particles and the snap collider.
		if (!isDrawing)
		{
			drawTextureHandler.emitParticles = true;
			drawTextureHandler.snapCollider.enabled = true;
			brush.transform.position = brush.transform.GetChild(0).transform.position;
			isDrawing = true;
		}
	}

	private void ReleaseBrush()
	{
		// The snap collider is left enabled here; only the particles and isDrawing are switched
		// off.
		drawTextureHandler.emitParticles = false;
		isDrawing = false;
	}

	private void SelectBrushColor(int index)
	{
		// Only the chosen picker's image stays visible, marking the selection, and the brush image
		// and handler get the same colour.
		for (int i = 0; i < colorPickers.Length; i++)
		{
			colorPickers[i].image.enabled = false;
		}

		colorPickers[index].image.enabled = true;
		brush.color = colorPickers[index].color;
		drawTextureHandler.brushColor = colorPickers[index].color;
	}

	private void UpdatePaintCompletePercentage()
	{
		if (IsGamepadConnected())
		{
			paintCompletePercentage = GAMEPAD_PAINT_PERCENTAGE - drawTextureHandler._minPaintPercent;
		}
		else
		{
			paintCompletePercentage = MOUSE_PAINT_PERCENTAGE - drawTextureHandler._minPaintPercent;
		}

		// The handler's distance is reset before the threshold is recomputed with the new goal.
		UpdateMinDrawDistance();

		//Update the minimum painted percentage of the canvas needed to finish the task
		Rect rect = drawTextureHandler.GetRect();
		drawTextureHandler.minPaintedPercent = rect.width * rect.height * paintCompletePercentage;
	}

	private void UpdateMinDrawDistance()
	{
		// In gamepad mode, Update overwrites this every frame with 1 − Percentage.
		drawTextureHandler.MinDrawDistance = 1f - drawTextureHandler._minPaintPercent;
	}

	public void OnGamepadConnected()
	{
		

		// The panel is registered with the cursor before the items are attached to it.
		gamepadCursor.SetReference(this);
		gamepadCursor.SetMoveable(this);

		StartCoroutine(AttachItems(draggableItem));

		// Switches the paint goal to the gamepad value.
		UpdatePaintCompletePercentage();
	}

	public void OnGamepadDisconnected(bool closingPanel)
	{
		// The cursor is hidden, and the item is released unless the panel itself is closing.
		gamepadCursor.DisableCursor();

		if (!closingPanel)
			ReleaseItem(draggableItem, null, Vector3.one);

		UpdatePaintCompletePercentage();
	}

	public void OnGamepadUpdate()
	{
		// Called on every gamepad update to move the cursor between items using the selected
		// screen position.
		MoveGamepadCursorBetweenItems(parentPanel, gamepadCursor.selectedScreenPosition);
	}

	private void FinishTask()
	{
		CompleteTask();
	}

	private void ResetTask()
	{
		// Repeats OnEnable's reset and threshold steps, using the paint goal stored last.
		drawTextureHandler.Reset();
		Rect rect = drawTextureHandler.GetRect();
		drawTextureHandler.minPaintedPercent = rect.width * rect.height * paintCompletePercentage;
	}

	private IEnumerator C_OpeningDelay()
	{
		// Snapping is off for 0.25 s, then switched back on, and the handle is cleared.
		drawTextureHandler.snapCollider.enabled = false;

		yield return new WaitForSeconds(0.25f);
		drawTextureHandler.snapCollider.enabled = true;
		openingDelayCoroutine = null;
	}
}
