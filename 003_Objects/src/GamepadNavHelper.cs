/*
 * Holds the state of a MonoBehaviour that drives UI navigation from a gamepad. Inspector settings
 * choose which axes, tabs, triggers, slider and west button apply. PlayerInput actions and
 * callback delegates connect input to behavior, and paired timing fields pace repeated input. A
 * static list is shared by every instance, so panels opened from different objects share one list.
 */
using System;
using System.Collections.Generic;
using Handlers.CommonHandlers.UIHandlers;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public partial class GamepadNavHelper : MonoBehaviour
{
	/// <summary>
	/// Marked Serializable so Unity can store it and show it in the inspector; each entry pairs a
	/// string key with a GamepadNavHelper instance.
	/// </summary>
	[Serializable]
	public class GamepadNavHelperPanel
	{
		public string key;

		public GamepadNavHelper helper;
	}

	/// <summary>
	/// Static, so a single list is shared across all GamepadNavHelper instances; it has no
	/// initializer here, so it is null until something assigns it.
	/// </summary>
	private static List<GamepadNavHelper.GamepadNavHelperPanel> OpenedPanels;

	[Header("Blocker")]
	[SerializeField]
	private BlockImageHandler blocker;

	[Header("Properties")]
	[SerializeField]
	private bool ignorePopupCheck;

	[SerializeField]
	private Color unhighlightedColor;

	[SerializeField]
	private Color highlightedColor;

	[SerializeField]
	private bool keepLastCurrentIndex;

	[Header("Helpers")]
	[SerializeField]
	private GamepadNavigationHelperCollection[] gamepadHelpers;

	[Header("Navigation")]
	[SerializeField]
	private bool needsVertical;

	[SerializeField]
	private bool needsHorizontal;

	[SerializeField]
	private bool isVerticalIncreaseReversed;

	[SerializeField]
	private bool isHorizontalIncreaseReversed;

	[SerializeField]
	private bool isScrollRect;

	[SerializeField]
	public ScrollRect scrollRect;

	[SerializeField]
	private float scrollOffset;

	[SerializeField]
	private int numOfIgnoredRows;

	[SerializeField]
	private bool isScrollingReversed;

	[Header("Switching Tabs")]
	[SerializeField]
	private bool canSwitchTabs;

	[SerializeField]
	private bool usesTwoButtons;

	[SerializeField]
	private Action<bool> tabClicked;

	[Header("Other Actions")]
	[SerializeField]
	private bool needsLeftTrigger;

	[SerializeField]
	private bool needsRightTrigger;

	[SerializeField]
	private bool needsSlider;

	[SerializeField]
	private bool needsButtonWest;

	/// <summary>
	/// Keeps the handle of a started coroutine so that the same coroutine can later be referenced
	/// or stopped.
	/// </summary>
	private Coroutine enableCoroutine;

	private PlayerInput playerInput;

	private InputAction dpad;

	private InputAction lStick;

	private InputAction use;

	private InputAction rStick;

	private InputAction close;

	private InputAction lTrigger;

	private InputAction rTrigger;

	private InputAction lShoulder;

	private InputAction rShoulder;

	private InputAction buttonNorth;

	private InputAction buttonWest;

	private Action closeClicked;

	private Action leftTriggerCallback;

	private Action rightTriggerCallback;

	private Action buttonWestCallback;

	private Action uiCancelCallback;

	public int currentIndex;

	private int currentTab;

	private bool canNavigate;

	private bool canClick;

	private bool canClickInfo;

	private bool canUseTriggers;

	private bool closeAssigned;

	private bool removeCloseIfClicked;

	private bool removeUICloseIfClicked;

	private bool canUseSlider;

	private bool isSliding;

	private bool canUseButtonWest;

	private bool canUseClose;

	private bool freezeScroll;

	private int tryCountLimit;

	private float minNavValue;

	/// <summary>
	/// Navigation pacing uses a cooldown, the time of the last accepted move and a flag showing
	/// that a count is running; use, close, slider and enable timing follow the same pattern below.
	/// </summary>
	private float navCooldown;

	private float lastNavTime;

	private bool startNavCount;

	private float useButtonCooldown;

	private float lastUseTime;

	private bool startUseCount;

	private float maxCloseTime;

	private float lastCloseTime;

	private bool startCloseCount;

	private float sliderCooldown;

	private float lastSliderTime;

	private bool startSliderCount;

	private float minMoveValue;

	private float maxEnableTime;

	private float enableTime;

	private bool startEnableTime;

	private bool gamepadBeingUsed;

	private bool gamepadDetected;

	public bool inPopup;

	private GameObject currentSelectedObject;

	private const string CONTROLS_SCHEME_KEY = "controls scheme";
}
