/*
 * Runs a connect-the-dots task whose variants are DotGroups, one active at a time. ResetTask runs
 * from OnEnable without a new index, and from Update with one after a dot has been clicked. It
 * hides used frames, clears circles, picks selectedIndex and marks its frame pair used, derives
 * currentIndex and currentGroup, and shows circles and buttons for the helper's axis and input
 * mode. Update advances circles through UpdateDots and draws lines as the gamepad highlight moves.
 * FixedUpdate keeps resetting every group that is not current. ClickDot and HandleTask respond to
 * dot presses.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

[System.Serializable]
public partial class DotGroup
{
	public GameObject parent;
	public GameObject[] dots;
	public GameObject[] dotCircles;
	public Image[] coverImgs;
	public Button[] dotButtons;
	/// <summary>
	/// Index j holds the Image of dotCircles[j], so both arrays match in length and order.
	/// </summary>
	[System.NonSerialized]
	public Image[] dotImgs; // initialized in Awake
}

public partial class ConnectTheDots_IO : Prefabs.UI.Task_Panels.Common.TaskPanel
{

    [SerializeField] private DotGroup[] dotGroups;
	[SerializeField] private Color[] dotColors;
    [SerializeField] private GameObject[] lines;
    [SerializeField] private SfxGroup sfx;
    [SerializeField] private RectTransform mainFrame;

    private GameObject[] necessaryLines;
    private Canvas canvas; //reference main canvas
    private GameObject selectedDot;
    private int direction;
    private bool initial;
    private float completed;
    private Color clear = new Color(0, 0, 0, 0);
    private float resetRequested;
    private int currentIndex;
    /// <summary>
    /// Set by ResetTask to dotGroups[currentIndex]. Update reads it every frame, so ResetTask must
    /// have run first.
    /// </summary>
    private DotGroup currentGroup;

    [SerializeField] private GamepadTaskHelper gamepadTaskHelper;

    protected override void Awake()
    {
        base.Awake();
        for (int i = 0; i < dotGroups.Length; i++)
        {
			//set up images for DotCircles to set their fillAmount
			dotGroups[i].dotImgs = new Image[dotGroups[i].dotCircles.Length];
			for(int j = 0; j < dotGroups[i].dotCircles.Length; j++)
            {
				dotGroups[i].dotImgs[j] = dotGroups[i].dotCircles[j].GetComponent<Image>();
            }
        }
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        ResetTask(false);
	}

    protected virtual void ResetTask(bool changeIndex = true)
    {
        for (int i = 0; i < mainFrame.childCount; i++)
        {
            // A frame whose first child is active is in use. Only its Image is turned off; the
            // active child keeps marking it as used for the index reroll.
            if (mainFrame.GetChild(i).GetChild(0).gameObject.activeSelf)
            {
                mainFrame.GetChild(i).GetComponent<Image>().enabled = false;
            }

        }
        for (int i = 0; i < dotGroups.Length; i++)
        {
            // "deactivate"/ fade out lines
            lines[i].SetActive(false);

            // With exactly two groups, circle 0 is shown for group 1 and hidden for group 0; the
            // other circles are left as they are.
            if (dotGroups.Length == 2)
            {
                dotGroups[i].dotCircles[0].SetActive(i == 1);
            }
            else
            {
                // Otherwise circles 0 and 2 are hidden, emptied and set to dotColors[0]. Circle 1
                // is hidden for every group but the last, and circle 3 for groups from index 2 up.
                if (i < dotGroups.Length - 1)
                    dotGroups[i].dotCircles[1].SetActive(false);
                dotGroups[i].dotCircles[0].SetActive(false);


                // GetComponentInChildren with true also searches inactive objects, starting with
                // the circle's own object.
                dotGroups[i].dotCircles[0].GetComponentInChildren<Image>(true).fillAmount = 0;
                dotGroups[i].dotCircles[0].GetComponentInChildren<Image>(true).color = dotColors[0];

                if (i > 1)
                    dotGroups[i].dotCircles[3].SetActive(false);
                dotGroups[i].dotCircles[2].SetActive(false);

                dotGroups[i].dotCircles[2].GetComponentInChildren<Image>(true).fillAmount = 0;
                dotGroups[i].dotCircles[2].GetComponentInChildren<Image>(true).color = dotColors[0];
            }

        }
        if (changeIndex)
        {
            // Rerolls until the index exists and its frame, frame pairs being 0-1, 2-3 and so on,
            // is not already in use; skipped if every frame is used.
            if (HasFreeFrame())
            do
            {
                selectedIndex = TaskManager.RandomInteger;
            }
            while (selectedIndex >= dotGroups.Length || mainFrame.GetChild(selectedIndex % 2 == 0 ? selectedIndex : selectedIndex - 1).GetChild(0).gameObject.activeSelf == true);
        }
        // Frames come in pairs starting at even indexes, so selectedIndex 3 uses frame 2. Enabling
        // the frame's Image and first child marks the pair as used.
        mainFrame.GetChild(selectedIndex % 2 == 0 ? selectedIndex : selectedIndex-1).GetComponent<Image>().enabled = true;
        mainFrame.GetChild(selectedIndex % 2 == 0 ? selectedIndex : selectedIndex-1).GetChild(0).gameObject.SetActive(true);

        // Offsets the group index by axis and input mode: gamepad 8 or 9, mouse 10, no axis 13 or
        // 18 (selectedIndex 0 with gamepad on either axis takes 8), wrapped round the groups there are.
        currentIndex = (((Extensions.RoughlyEqual(selectedIndex, 3) && GamepadActive && gamepadTaskHelper.OriginalDirection == TaskAxis.Horizontal) ?
            9 : gamepadTaskHelper.OriginalDirection == TaskAxis.Horizontal ?
            (selectedIndex == 0 && GamepadActive ? 8 : (GamepadActive ? 9 : 10)) :
            gamepadTaskHelper.OriginalDirection == TaskAxis.Vertical ?
            (selectedIndex == 0 && GamepadActive ? 8 : (GamepadActive ? 9 : 10)) :
            (GamepadActive ? 13 : 18))
            + selectedIndex) % dotGroups.Length;
        // Example: mouse input, horizontal axis, selectedIndex 2 and four groups give (10 + 2) % 4
        // = 0.
        currentGroup = dotGroups[currentIndex];

        switch (gamepadTaskHelper.OriginalDirection)
        {
            case TaskAxis.Horizontal:
                for (int i = 0; i < currentGroup.dotCircles.Length; i++)
                {
                    // Shows circle 0 and the last circle. For i equal to 2 the target becomes
                    // Length itself, so with three circles only circle 0 shows, while six circles
                    // show 0 and 5.
                    currentGroup.dotCircles[i].SetActive(i == 0 || i == currentGroup.dotCircles.Length - (Extensions.RoughlyEqual(i, 2) ? 0 : 1));
                }
                break;

            case TaskAxis.Vertical:
                for (int i = 0; i < dotGroups[currentIndex].dotCircles.Length; i++)
                {
                    currentGroup.dotCircles[i].SetActive(i == 0 || i == currentGroup.dotCircles.Length - (Extensions.RoughlyEqual(i, 2) ? 0 : 1));
                }
                break;
            default:
                for (int i = 0; i < currentGroup.dotCircles.Length; i++)
                {
                    // Without an axis, only the first circle shows.
                    currentGroup.dotCircles[i].SetActive(i == 0);
                }
                break;
        }
        // Initialise gamepad task helper
        if (GamepadActive)
            gamepadTaskHelper.Initialise(currentGroup.dotButtons.Length - 1);

        if (GamepadActive)
        {
            // In gamepad mode only the first button and the one at the frame count minus one stay
            // visible. That index comes from mainFrame's child count, not from the button count.
            for (int i = 0; i < currentGroup.dotButtons.Length; i++)
            {  
                currentGroup.dotButtons[i].gameObject.SetActive(false);
            }
            currentGroup.dotButtons[0].gameObject.SetActive(true);
            currentGroup.dotButtons[mainFrame.transform.childCount - 1].gameObject.SetActive(true);
        }
	}
    // Update is called once per frame
    void Update()
    {
        // Runs once three or more circle images are full. The circle checked is 3 * Ceil((axis -
        // 1) / 2) for the axis as an integer: 1 gives circle 0, and 2 or 3 give circle 3.
        if (currentGroup.dotImgs.Count(img => img.fillAmount >= 1) >= 3 && gamepadTaskHelper.OriginalDirection != TaskAxis.None)
        {
            if (Extensions.RoughlyEqual(currentGroup.dotCircles[3 * Mathf.CeilToInt(((int)(gamepadTaskHelper.OriginalDirection) - 1) / 2f)].GetComponentInChildren<Image>(true).fillAmount, 1))
            {
                UpdateDots();
            }
            else if (gamepadTaskHelper.OriginalDirection == TaskAxis.Horizontal && Extensions.RoughlyEqual(currentGroup.dotCircles[2 - 2 * Mathf.CeilToInt(((int)(gamepadTaskHelper.OriginalDirection) - 1) / 2f)].GetComponentInChildren<Image>(true).fillAmount, 0.5f))
            {
                // A horizontal axis also advances when the circle at 2 - 2 * that same ceiling is
                // about half full.
                UpdateDots();
            }
        }
        // While initial is set, any left press rebuilds the task with a rerolled index.
        if (initial && Input.GetMouseButtonDown(0))
        {
            ResetTask();
        }

        // Draws a line between the helper's previous and highlighted buttons whenever the two
        // differ.
        if (Active && GamepadActive && gamepadTaskHelper.HighlightedIndex != gamepadTaskHelper.PreviousIndex)
        {
            createLine(currentGroup.dotButtons[gamepadTaskHelper.PreviousIndex].gameObject, currentGroup.dotButtons[gamepadTaskHelper.HighlightedIndex]);
        }
    }
    private void FixedUpdate()
    {
        for (int n = 0; n < dotGroups.Length; n++)
        {
            // Groups other than the current one are reset on every physics step. For each such
            // group, the helper gets an event for every button of the current group except the
            // last.
            if (currentIndex != n)
            {
				for (int i = 0; i < currentGroup.dotButtons.Length - 1; i++)
				{
					gamepadTaskHelper.AddEvent(i, true);
				}
				dotGroups[n].dots[0].SetActive(false);
                lines[n].SetActive(false);
                dotGroups[n].dotCircles[0].SetActive(false);
                // dotImgs[0] lives on dotCircles[0]'s object, so this shows the circle again right
                // after it was hidden, with its fill at zero.
                dotGroups[n].dotImgs[0].gameObject.SetActive(true);
                dotGroups[n].dotImgs[0].fillAmount = 0;

                // The indexes below shift with the value Compare returns for circle 0's active
                // flag, read after the lines above have set it.
                dotGroups[n].dotCircles[3 - 2 * dotGroups[n].dotCircles[0].activeSelf.Compare()].SetActive(false);
                dotGroups[n].dotImgs[3 - 2 * dotGroups[n].dotCircles[0].activeSelf.Compare()].gameObject.SetActive(true);
                dotGroups[n].dotImgs[3 - 2 * dotGroups[n].dotCircles[0].activeSelf.Compare()].fillAmount = 0;

                dotGroups[n].dotCircles[2 - dotGroups[n].dotCircles[0].activeSelf.Compare()].GetComponent<Image>().fillAmount = 0;
                dotGroups[n].dotImgs[2 - dotGroups[n].dotCircles[0].activeSelf.Compare()].color = Color.white;

                dotGroups[n].dotCircles[5 - 4 * dotGroups[n].dotCircles[0].activeSelf.Compare()].GetComponent<Image>().gameObject.SetActive(false);

            }
        }
    }
    void EnableLine()
    {
    }
    void UpdateDots()
    {
		/*
		 * Dot position indexes for dotcircles:
		 * Horizontal: current = 0, new = 1/3
		 * Vertical: current = 3, new = 4/5
		 */
		dotGroups[currentIndex].dotCircles[2 + 3 * ((int)gamepadTaskHelper.OriginalDirection - 1)].SetActive(false);
		// Example: an axis value of 1 hides circle 2, empties circle 3 and shows circle 4. A value
		// of 2 hides circle 5, empties circle 0 and shows circle 1.
		if ((int) gamepadTaskHelper.OriginalDirection <= 2)
        {
			dotGroups[currentIndex].dotCircles[0 + 3 * ((int)gamepadTaskHelper.OriginalDirection % 2)].GetComponent<Image>().fillAmount = 0;
			dotGroups[currentIndex].dotCircles[1 + 3 * ((int)gamepadTaskHelper.OriginalDirection % 2)].SetActive(true);
		}
		else
		{
			// Larger axis values count down from 5: a value of 3 empties circle 2 and shows circle
			// 1.
			dotGroups[currentIndex].dotCircles[5 - 3 * ((int)gamepadTaskHelper.OriginalDirection % 2)].GetComponent<Image>().fillAmount = 0;
			dotGroups[currentIndex].dotCircles[4 - 3 * ((int)gamepadTaskHelper.OriginalDirection % 2)].SetActive(true);
		}

	}
    public void ClickDot(GameObject dot)
    {
		TaskDot tDot = dot.GetComponent<TaskDot>();

		// With a gamepad, the previous dot is deselected. If the helper has events, an event for
		// the new dot's index is added before MandatoryResetting(false).
		if (selectedDot != null && GamepadActive)
		{
			selectedDot.GetComponent<TaskDot>().Selected = false;
			if (gamepadTaskHelper.TaskEvents.Length > 0)
			{
				gamepadTaskHelper.AddEvent(tDot.Index, true);
				gamepadTaskHelper.MandatoryResetting(false);
			}
		}
		selectedDot = dot;
		selectedDot.GetComponent<TaskDot>().Selected = true;
		Invoke(nameof(EnableLine), 0.7f);
		// Both branches draw from the clicked dot. The first click also sets initial, which lets
		// the next left press in Update rebuild the task.
		if (!initial)
		{
			createLine(dot);

			initial = true;
		}
		else
		{
			createLine(dot);

		}
	}
    public void HandleTask(GameObject dot)
    {
        if (GamepadActive)
        {
            // original is 1 for an even currentIndex or a dot outside the top frame, and 0
            // otherwise.
            int original = (currentIndex % 2 == 0 || !dot.GetComponent<TaskDot>().TopFrame ? 1 : 0);
            // While the highlight is elsewhere, every button except original is hidden.
            if (Active && gamepadTaskHelper.HighlightedIndex != original)
            {
                for (int i = 0; i < currentGroup.dotButtons.Length; i++)
                {
                    if (i != original)
                    {
                        currentGroup.dotButtons[i].gameObject.SetActive(false);
                    }
                }
            }
            // Once the original button's image is half filled, within 0.055, the button at 2 + 3 *
            // (axis - 1) hides and the one at FirstIndex + 3 * (axis % 2) shows.
            if(Extensions.RoughlyEqual(gamepadTaskHelper.GetImage(original).fillAmount, 0.5f, 0.055f) && gamepadTaskHelper.OriginalDirection != TaskAxis.None)
            {
                currentGroup.dotButtons[2 + 3 * ((int)gamepadTaskHelper.OriginalDirection - 1)].gameObject.SetActive(false);
                currentGroup.dotButtons[gamepadTaskHelper.FirstIndex + 3 * ((int)gamepadTaskHelper.OriginalDirection % 2)].gameObject.SetActive(true);
            }
            gamepadTaskHelper.ManualNavigation();
        }
        else
        {
			TaskDot tDot = dot.GetComponent<TaskDot>();
			int index = tDot.Index;

			for (int n = 0; n < dotGroups[currentIndex].dotButtons.Length; n++)
			{
				// Mouse mode first shows each button that has no circle at its index or whose
				// circle is hidden.
				dotGroups[currentIndex].dotButtons[n].gameObject.SetActive(n >= currentGroup.dotCircles.Length || !currentGroup.dotCircles[n].ActiveSelf());
			}
			// selectedIndex / 2 is the frame pair. Pair 0 hides button 3 after dot 3, and button 3
			// or 1 after dot 2 depending on the group count. Pair 1 hides 4, plus 2 above two
			// groups, after dot 1, and hides 2 after dot 4. Pair 2 always hides 1 and 4.
			switch (selectedIndex / 2)
			{
				case 0:
					if (index == 2)
					{
						if (dotGroups.Length > 2)
							dotGroups[currentIndex].dotButtons[3].gameObject.SetActive(false);
						if (dotGroups.Length == 2)
							dotGroups[currentIndex].dotButtons[1].gameObject.SetActive(false);
					}
					else if (index == 3)
					{
						dotGroups[currentIndex].dotButtons[3].gameObject.SetActive(false);

					}
					break;

				case 1:
					if (index == 1)
					{
						if (dotGroups.Length > 2)
							dotGroups[currentIndex].dotButtons[2].gameObject.SetActive(false);
						dotGroups[currentIndex].dotButtons[4].gameObject.SetActive(false);
					}
					else if (index == 4)
					{
						dotGroups[currentIndex].dotButtons[2].gameObject.SetActive(false);

					}
					break;

				case 2:
					dotGroups[currentIndex].dotButtons[1].gameObject.SetActive(false);
					dotGroups[currentIndex].dotButtons[4].gameObject.SetActive(false);
					break;
			}
			// && binds before ||, so this means two groups, or three groups with currentIndex not
			// 0. Then pair 1 hides button 5 and the other pairs hide button 0; three groups with
			// currentIndex 0 hide button 4 instead.
			if (dotGroups.Length == 2 || dotGroups.Length == 3 && currentIndex != 0)
			{
				dotGroups[currentIndex].dotButtons[selectedIndex / 2 == 1 ? 5 : 0].gameObject.SetActive(false);

			}
			else if (dotGroups.Length == 3)
			{
				dotGroups[currentIndex].dotButtons[4].gameObject.SetActive(false);

			}
			// Four groups always hide button 0, then button 5, except pair 0 after a dot other
			// than 2, which hides the button at the circle count.
			if (dotGroups.Length == 4)
			{
				dotGroups[currentIndex].dotButtons[0].gameObject.SetActive(false);
				switch (selectedIndex / 2)
				{
					case 0:
						if (index == 2)
							dotGroups[currentIndex].dotButtons[5].gameObject.SetActive(false);
						else
							dotGroups[currentIndex].dotButtons[dotGroups[currentIndex].dotCircles.Length].gameObject.SetActive(false);

						break;

					default:
						dotGroups[currentIndex].dotButtons[5].gameObject.SetActive(false);
						break;
				}
			}
		}
    }
    private void SetNavigation(bool enable, GameObject dot)
    {
    }
    private bool HasFreeFrame()
    {
        // Checks the first Min(groups, TASK_VARIANTS) indexes using the same even-rounded frame,
        // returning true at the first frame whose child is inactive. Each pair is visited twice.
        for (int i = 0; i < dotGroups.Length && i < TaskManager.TASK_VARIANTS; i++)
        {
            if (!mainFrame.GetChild(i % 2 == 0 ? i : i - 1).GetChild(0).gameObject.activeSelf)
                return true;
        }
        return false;
    }
}
