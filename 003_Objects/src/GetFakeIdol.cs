/*
 * Runs a puzzle of six skulls. Turning a skull, by mouse drag or right stick, to the angle 45·j
 * swaps its position with skull j. HandleTask flips a skull's sprite and checks whether all six
 * sit at their target positions. When they do, it records FoundIdol = 2, marks the save data done,
 * changes the idol skull's sprite and finishes after 2.2 s.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Prefabs.UI.Task_Panels.Common;
using Handlers.GameHandlers.TaskHandlers;
using Handlers.GameHandlers;

public partial class GetFakeIdol : TaskPanel
{
	[SerializeField] private Image[] skulls;
	[SerializeField] private Sprite[] skullSprites;
	[SerializeField] private Sprite[] idolSkullSprites;
	[SerializeField] private Image idolIcon;
	[SerializeField] private RectTransform mainFrame;
	[SerializeField] private GameObject poofPrefab;
	[SerializeField] private SfxGroup sfx;

	[Header("Gamepad")]
	[SerializeField] private GamepadTaskHelper gamepadTaskHelper;

	private bool[] skullsLocked;
	private Vector3[] skullLocals;
	private int selectedSkullIndex;
	/// <summary>
	/// -1 means no skull has been swapped during the current grab.
	/// </summary>
	private int swappedSkullIndex = -1;
	private int idolSpriteIndex;
	private Canvas canvas;

	protected override void Awake()
	{
		// Both arrays hold six entries, so skulls must not have more than six elements.
		skullsLocked = new bool[6];
		skullLocals = new Vector3[6];

		for (int i = 0; i < skulls.Length; i++)
			skullLocals[i] = skulls[i].transform.localPosition;
	}

	public void UpdateIdolIndex(int index)
	{
		idolSpriteIndex = index;
	}

	protected override void OnEnable()
	{
		base.OnEnable();
	}

	private void OnDisable()
	{
	}

	private void Update()
	{
		if (ControlManager.Instance.lastInputDevice == InputDevice.Gamepad)
		{
			if (skullsLocked[gamepadTaskHelper.SelectedIndex])
				return;

			if (GamepadCursor.Instance.isHoveringSelectableObject)
				return;

			// Inside the 0.25 dead zone, the selected skull rests at 45° times its index.
			if (ControlManager.Instance.RightStickFromGamepad.magnitude < 0.25f)
			{
				skulls[gamepadTaskHelper.SelectedIndex].transform.localEulerAngles = new Vector3(0, 0, 45f * gamepadTaskHelper.SelectedIndex);
			}
			else
			{
				// Projects the origin onto the segment from the skull's rest position to the stick
				// vector and scales it by 1000 to place the cursor.
				Vector3 pointOnLineTo = ClosestPointOnLine(new Vector3(0, 0, 0), new Vector3(skullLocals[gamepadTaskHelper.SelectedIndex].x, skullLocals[gamepadTaskHelper.SelectedIndex].y, 0), 
					new Vector3(ControlManager.Instance.RightStickFromGamepad.x, ControlManager.Instance.RightStickFromGamepad.y, 0)) * 1000;

				GamepadCursor.Instance.cursorMain.localPosition = pointOnLineTo;
			}
		}
		else
		{
			if (Input.GetMouseButton(0))
			{
				float _angle = ControlManager.Instance.CalcRotAngle(ControlManager.Instance.RectTransformToScreenSpace(skulls[selectedSkullIndex].GetComponent<RectTransform>()), ControlManager.Instance.Pointer.position);

				// Subtracting 90° and the frame's own rotation turns the screen angle into the
				// skull's local angle.
				float _localangle = _angle - 90f - mainFrame.eulerAngles.z;
				skulls[selectedSkullIndex].transform.localEulerAngles = new Vector3(0, 0, _localangle);

				for (int j = 0; j < skulls.Length; j++)
				{
					// Example: dragging to 89.3° gives a ceiling of 90 = 45·2, so the skull swaps
					// with skull 2. Skull 2 is then skipped until GrabSkull resets the swap index.
					if (selectedSkullIndex != j && swappedSkullIndex != j && Mathf.Ceil(skulls[selectedSkullIndex].transform.localEulerAngles.z) == 45 * j)
					{
						Vector3 previousPosition = skulls[selectedSkullIndex].transform.localPosition;
						skulls[selectedSkullIndex].transform.localPosition = skulls[j].transform.localPosition;
						skulls[j].transform.localPosition = previousPosition;
						swappedSkullIndex = j;

						StartCoroutine(gamepadTaskHelper.SwitchIcon(skullSprites, skulls[j]));
						StartCoroutine(gamepadTaskHelper.SwitchIcon(skullSprites, skulls[selectedSkullIndex]));
					}
				}
			}
		}
	}

	public void GrabSkull(int index)
	{
		selectedSkullIndex = index;
		swappedSkullIndex = -1;
	}

	public void ReleaseSkull()
	{
		StartCoroutine(gamepadTaskHelper.SwitchIcon(skullSprites, skulls[selectedSkullIndex]));
	}

	private Vector3 ClosestPointOnLine(Vector3 point, Vector3 start, Vector3 end)
	{
		Vector3 start_to_point = point - start;
		Vector3 start_to_end = end - start;

		float magnitude_max = start_to_end.magnitude;
		start_to_end.Normalize();

		float result = Vector3.Dot(start_to_point, start_to_end);
		// Clamping to 0 and the segment length keeps the point on the segment. If start equals
		// end, the direction is zero and start is returned.
		result = Mathf.Clamp(result, 0, magnitude_max);

		return start + start_to_end * result;
	}

	public void HandleTask(int index)
	{
		skulls[index].transform.DOScale(new Vector2(1.1f, 1.1f), 0.25f).SetEase(Ease.InBack);
		// Toggles between the first two skull sprites.
		skulls[index].sprite = skullSprites[skulls[index].sprite == skullSprites[0] ? 1 : 0];
		skulls[index].GetComponent<EventTrigger>().enabled = false;

		// This is the solved layout, one fixed local position for each of the six skulls.
		if (skulls[0].transform.localPosition == new Vector3(0, 200) && skulls[1].transform.localPosition == new Vector3(400, 40) && skulls[2].transform.localPosition == new Vector3(-400, 40) && 
			skulls[3].transform.localPosition == new Vector3(380, -250) && skulls[4].transform.localPosition == new Vector3(-380, -250) && skulls[5].transform.localPosition == new Vector3(0, -370))
		{
			PlayerPrefs.SetInt("FoundIdol", 2);
			gamepadTaskHelper.saveData.done = true;
			skulls[idolSpriteIndex].sprite = idolSkullSprites[skulls[idolSpriteIndex].sprite == idolSkullSprites[0] ? 1 : 0];

			StartCoroutine(gamepadTaskHelper.FinishMiniTask(2.2f));
		}
	}

}
