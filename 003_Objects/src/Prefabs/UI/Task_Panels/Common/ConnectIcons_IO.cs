/*
 * Runs a connect-the-dots puzzle drawn on one of several sketch backgrounds. ResetTask picks the
 * sketch, shows the dot images and lets GeneratePuzzle draw a random order of dots into
 * correctIndicesOrder. A first click, from ClickDot, HandleTask or the gamepad branch of
 * FixedUpdate, stores selectedDot and shows a highlight; the next click must hit the highlight of
 * the dot expected at the current step. A correct click lights a connecting line through
 * EnableLine, which records it in necessaryLines for later choices to read, and advances
 * currentIndex; a wrong one fails the task after one second. Passing the last step finishes it
 * after one second.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common;

public class ConnectIcons_IO : TaskPanel, IDestructableTask
{
	/// <summary>
	/// Added, after singleton.Depolish, to a dot's position when a highlight is placed on it; under
	/// a parent whose name contains "small", 0.07 is used on both axes instead.
	/// </summary>
	[SerializeField]
	private float offsetY;

	[SerializeField]
	private float offsetX;

	[SerializeField]
	private Image background;

	/// <summary>
	/// Background sprites, one per puzzle; an index into this array is stored in currentSketch and
	/// copied into currentIndex on reset.
	/// </summary>
	[SerializeField]
	private Sprite[] sketches;

	/// <summary>
	/// Dot images shared by every sketch; the first (sketchImages.Length - sketchHighlights.Length)
	/// of them are the dots a puzzle can draw, and a correct click must hit a child of the expected
	/// one.
	/// </summary>
	[SerializeField]
	private Image[] sketchImages;

	/// <summary>
	/// Highlights indexed by dot number; FixedUpdate fades in whichever are active, and the clicked
	/// object must itself be the expected highlight.
	/// </summary>
	[SerializeField]
	private Image[] sketchHighlights;

	/// <summary>
	/// Connectors lit by EnableLine, picked by fixed index or by a name containing "a-b";
	/// FixedUpdate gives each active one the alpha of sketchHighlights[0].
	/// </summary>
	[SerializeField]
	private Image[] lines;

	[SerializeField]
	private FastSFXGroup sfx;

	[SerializeField]
	[MinMaxRange(0.5f, 1.5f)]
	private MinMaxRange randomPaintSfxPitch;

	[Header("Inside Task")]
	[SerializeField]
	private bool useInsideTaskLogic;

	[SerializeField]
	private Color backgroundDarkColor;

	[SerializeField]
	private Color sketchDarkColor;

	/// <summary>
	/// Slot k holds the line lit for step k; ResetTask sizes it one shorter than
	/// correctIndicesOrder, and EnableLine and GeneratePuzzle search it.
	/// </summary>
	private Image[] necessaryLines;

	/// <summary>
	/// Non-null between the click that marks a dot and the click that is checked against the
	/// expected highlight.
	/// </summary>
	private Image selectedDot;

	/// <summary>
	/// Dot numbers in the order the player has to connect them.
	/// </summary>
	private int[] correctIndicesOrder;

	/// <summary>
	/// Starts equal to currentSketch and, from then on, is the position in correctIndicesOrder that
	/// the next checked click must match.
	/// </summary>
	private int currentIndex;

	private int currentSketch;

	/// <summary>
	/// Tints the background and every sketch image with the dark colours when _isDark is set and
	/// back to white otherwise.
	/// </summary>
	public void OnDestruction(bool _isDark)
	{
		if (!useInsideTaskLogic)
		{
			return;
		}
		if (_isDark)
		{
			background.color = backgroundDarkColor;
			for (int i = 0; i < sketchImages.Length; i++)
			{
				sketchImages[i].color = sketchDarkColor;
			}
		}
		else
		{
			background.color = Color.white;
			for (int j = 0; j < sketchImages.Length; j++)
			{
				sketchImages[j].color = Color.white;
			}
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		// changeIndex false keeps the same sketch each time the panel is enabled.
		ResetTask(changeIndex: false);
	}

	protected virtual void ResetTask(bool changeIndex = true)
	{
		if (changeIndex)
		{
			// Steps to the next sketch and wraps; adding sketches.Length before the second modulo
			// keeps the result in 0..Length-1. With 3 sketches, currentSketch 2 gives (3 % 3 + 3)
			// % 3 = 0.
			currentSketch = ((currentSketch + 1) % sketches.Length + sketches.Length) % sketches.Length;
		}
		currentIndex = currentSketch;
		background.sprite = sketches[currentIndex];
		background.SetNativeSize();
		for (int i = 0; i < sketchImages.Length; i++)
		{
			sketchImages[i].gameObject.SetActive(value: false);
		}
		// Every sketch shares the same sketchImages, so all of them are shown again here.
		for (int j = 0; j < sketchImages.Length; j++)
		{
			sketchImages[j].gameObject.SetActive(value: true);
		}
		// The dot count is the image count minus the highlight count; with, say, 10 images and 4
		// highlights, correctIndicesOrder gets 6 slots and necessaryLines 5.
		correctIndicesOrder = new int[sketchImages.Length - sketchHighlights.Length];
		necessaryLines = new Image[correctIndicesOrder.Length - 1];
		// Right after the reset currentIndex equals currentSketch, so this is sketch 1's layout:
		// images 1 and 2 hidden, 3 and 4 shown, and 4 resized.
		if (currentIndex == 1)
		{
			sketchImages[1].gameObject.SetActive(value: false);
			sketchImages[2].gameObject.SetActive(value: false);
			sketchImages[3].gameObject.SetActive(value: true);
			sketchImages[4].gameObject.SetActive(value: true);
			sketchImages[4].rectTransform.sizeDelta = new Vector2(140f, 70f);
		}
		// Each highlight is hidden and takes its dot's colour; on sketch 1, highlights 1 and 2
		// copy images 3 and 4 instead, matching the swapped dots.
		for (int k = 0; k < sketchHighlights.Length; k++)
		{
			sketchHighlights[k].gameObject.SetActive(value: false);
			sketchHighlights[k].color = sketchImages[k].color;
			if (currentIndex == 1)
			{
				if (k == 1)
				{
					sketchHighlights[1].color = sketchImages[3].color;
				}
				else if (k == 2)
				{
					sketchHighlights[2].color = sketchImages[4].color;
				}
			}
		}
		GeneratePuzzle();
	}

	private void FixedUpdate()
	{
		// Gamepad input is handled only while this panel is the helper's current task; the
		// selection moves only when nothing is selected, and Use clicks the selected item's Image.
		if (PlayerInputManager.IsCurrentlyUsingGamepad && GamepadTaskHelper.Instance != null && GamepadTaskHelper.Instance.GetGamepadTask() != null && GamepadTaskHelper.Instance.GetGamepadTask() == this)
		{
			if (!GamepadTaskHelper.IsGamepadSelectingItem())
			{
				GamepadTaskHelper.Instance.MoveGamepadSelection(this);
			}
			if (GamepadTaskHelper.CheckUse() && GamepadTaskHelper.GetSelectedItem() != null)
			{
				ClickDot(GamepadTaskHelper.GetSelectedItem().GetComponent<Image>());
			}
		}
		// Active highlights gain 1/30 alpha per fixed step, so a new one is fully shown after 30
		// steps; inactive ones are kept transparent.
		foreach (Image image in sketchHighlights)
		{
			if (image.IsActive())
			{
				image.color = new Color(image.color.r, image.color.g, image.color.b, image.color.a + 0.033333335f);
				if (image.color.a > 1f)
				{
					image.color = new Color(image.color.r, image.color.g, image.color.b, 1f);
				}
			}
			else
			{
				image.color = new Color(image.color.r, image.color.g, image.color.b, 0f);
			}
		}
		foreach (Image line in lines)
		{
			if (line.IsActive())
			{
				// Lines take the first highlight's alpha, so they fade in with it.
				line.color = new Color(line.color.r, line.color.g, line.color.b, sketchHighlights[0].color.a);
				if (line.color.a > 1f)
				{
					line.color = new Color(line.color.r, line.color.g, line.color.b, 1f);
				}
			}
			else
			{
				line.color = new Color(line.color.r, line.color.g, line.color.b, 0f);
			}
		}
	}

	/// <summary>
	/// Fills correctIndicesOrder with a random order of dot numbers, retrying with a reshuffled
	/// candidate list until the acceptance test passes.
	/// </summary>
	private void GeneratePuzzle()
	{
		List<int> remaining = new List<int>();
		for (int i = 0; i < sketchImages.Length - sketchHighlights.Length; i++)
		{
			remaining.Add(i);
		}
		int drawn = 0;
		// On sketch 1 two RemoveAt(2) calls drop the values 2 and 3; with dots 0..5 the candidates
		// become {0, 1, 4, 5}, and correctIndicesOrder is resized to those 4 slots.
		if (currentIndex == 1)
		{
			remaining.RemoveAt(2);
			remaining.RemoveAt(2);
			correctIndicesOrder = new int[remaining.Count];
		}
		List<int> candidates = remaining.ToList();
		while (true)
		{
			remaining = candidates.ToList();
			// Each draw removes the chosen value, so no dot repeats; when the order is as long as
			// the candidate list, the result is a permutation of it.
			for (int j = 0; j < correctIndicesOrder.Length; j++)
			{
				drawn = remaining[Random.Range(0, remaining.Count)];
				correctIndicesOrder[j] = drawn;
				remaining.Remove(drawn);
			}
			// The order is checked against necessaryLines, which only EnableLine fills in. With
			// currentIndex 1 any draw is accepted.
			if (!necessaryLines.Contains(lines[2]) && !necessaryLines.Contains(lines[3]) && !necessaryLines.Contains(lines[4]) && !necessaryLines.Contains(lines[5]) && !necessaryLines.Contains(lines[7]) && !necessaryLines.Contains(lines[12]) && (!(background.sprite == sketches[1]) || ((!necessaryLines.Contains(lines[0]) || !necessaryLines.Contains(lines[1])) && (!necessaryLines.Contains(lines[1]) || !necessaryLines.Contains(lines[6])) && (!necessaryLines.Contains(lines[6]) || !necessaryLines.Contains(lines[11]))) || currentIndex == 1))
			{
				break;
			}
			// Reorders the candidates by random keys before the next attempt.
			candidates = candidates.OrderBy((int x) => Random.value).ToList();
		}
	}

	/// <summary>
	/// Lights the line between the dot at the previous step and the dot at the current step, stores
	/// it in necessaryLines[currentIndex - 1] and plays a paint sound.
	/// </summary>
	private void EnableLine()
	{
		// Whenever currentIndex is 1, a fixed table maps the pair (previous dot, current dot) to a
		// line; for example, 2 then 5 lights lines[12], and a pair not listed lights nothing.
		if (currentIndex == 1)
		{
			switch (correctIndicesOrder[currentIndex - 1])
			{
			case 0:
				switch (correctIndicesOrder[currentIndex])
				{
				case 1:
					lines[0].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[0];
					break;
				case 3:
					lines[1].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[1];
					break;
				case 4:
					lines[2].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[2];
					break;
				case 5:
					lines[6].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[6];
					break;
				}
				break;
			case 1:
				switch (correctIndicesOrder[currentIndex])
				{
				case 0:
					lines[0].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[0];
					break;
				case 2:
					lines[3].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[3];
					break;
				case 3:
					lines[4].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[4];
					break;
				case 4:
					lines[5].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[5];
					break;
				}
				break;
			case 2:
				switch (correctIndicesOrder[currentIndex])
				{
				case 1:
					lines[3].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[3];
					break;
				case 3:
					lines[7].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[7];
					break;
				case 4:
					lines[8].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[8];
					break;
				case 5:
					lines[12].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[12];
					break;
				}
				break;
			case 3:
				switch (correctIndicesOrder[currentIndex])
				{
				case 0:
					lines[1].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[1];
					break;
				case 1:
					lines[4].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[4];
					break;
				case 2:
					lines[7].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[7];
					break;
				case 5:
					lines[9].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[9];
					break;
				}
				break;
			case 4:
				switch (correctIndicesOrder[currentIndex])
				{
				case 0:
					lines[2].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[2];
					break;
				case 1:
					lines[5].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[5];
					break;
				case 2:
					lines[8].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[8];
					break;
				case 5:
					lines[10].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[10];
					break;
				}
				break;
			case 5:
				switch (correctIndicesOrder[currentIndex])
				{
				case 0:
					lines[6].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[6];
					break;
				case 2:
					lines[12].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[12];
					break;
				case 3:
					lines[9].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[9];
					break;
				case 4:
					lines[10].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[10];
					break;
				}
				break;
			}
		}
		else if (background.sprite != sketches[1])
		{
			// Other backgrounds find the line by name in either direction: for 3 then 1, any line
			// whose name contains "3-1" or "1-3"; if several match, the last one checked fills the
			// slot.
			for (int i = 0; i < lines.Length; i++)
			{
				if (lines[i].name.Contains(correctIndicesOrder[currentIndex - 1] + "-" + correctIndicesOrder[currentIndex]))
				{
					lines[i].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[i];
				}
				if (lines[i].name.Contains(correctIndicesOrder[currentIndex] + "-" + correctIndicesOrder[currentIndex - 1]))
				{
					lines[i].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[i];
				}
			}
		}
		else
		{
			// On sketch 1's background this writes slot currentIndex - 1, like the branches above,
			// and picks among lines drawn earlier.
			switch (correctIndicesOrder[currentIndex])
			{
			case 0:
				if (necessaryLines.Contains(lines[0]))
				{
					if (!necessaryLines.Contains(lines[6]))
					{
						lines[6].gameObject.SetActive(value: true);
						necessaryLines[currentIndex - 1] = lines[6];
					}
					else
					{
						lines[13].gameObject.SetActive(value: true);
						necessaryLines[currentIndex - 1] = lines[13];
					}
				}
				else
				{
					lines[0].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[0];
				}
				break;
			case 1:
				if (necessaryLines.Contains(lines[0]) && !necessaryLines.Contains(lines[2]))
				{
					lines[2].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[2];
				}
				else if (necessaryLines.Contains(lines[0]) && necessaryLines.Contains(lines[6]))
				{
					lines[8].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[8];
				}
				else if (necessaryLines.Contains(lines[0]) && necessaryLines.Contains(lines[13]))
				{
					lines[20].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[20];
				}
				else
				{
					lines[2].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[2];
				}
				break;
			// If none of these conditions holds, no line is lit and the slot keeps its value.
			case 2:
				if (necessaryLines.Contains(lines[6]) && !necessaryLines.Contains(lines[12]))
				{
					lines[12].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[12];
				}
				else if (necessaryLines.Contains(lines[6]) && necessaryLines.Contains(lines[13]))
				{
					lines[16].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[16];
				}
				else if (necessaryLines.Contains(lines[7]) && necessaryLines.Contains(lines[11]))
				{
					lines[12].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[12];
				}
				else if (necessaryLines.Contains(lines[6]))
				{
					lines[12].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[12];
				}
				else if (necessaryLines.Contains(lines[13]))
				{
					lines[19].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[19];
				}
				break;
			case 3:
				if (!necessaryLines.Contains(lines[1]))
				{
					lines[1].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[1];
				}
				else if (necessaryLines.Contains(lines[1]) && !necessaryLines.Contains(lines[5]))
				{
					lines[5].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[5];
				}
				else if (!necessaryLines.Contains(lines[6]) && necessaryLines.Contains(lines[4]) && (!necessaryLines.Contains(lines[5]) || !necessaryLines.Contains(lines[9])))
				{
					lines[11].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[11];
				}
				else if (necessaryLines.Contains(lines[1]) && necessaryLines.Contains(lines[5]) && (!necessaryLines.Contains(lines[9]) || !necessaryLines.Contains(lines[17])))
				{
					lines[18].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[18];
				}
				else if (necessaryLines.Contains(lines[5]) && necessaryLines.Contains(lines[9]) && (!necessaryLines.Contains(lines[13]) || !necessaryLines.Contains(lines[7])))
				{
					lines[17].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[17];
				}
				else if (necessaryLines.Contains(lines[7]) && necessaryLines.Contains(lines[11]))
				{
					lines[17].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[17];
				}
				else if (necessaryLines.Contains(lines[4]))
				{
					lines[9].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[9];
				}
				else
				{
					lines[11].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[11];
				}
				break;
			case 4:
				if (necessaryLines.Contains(lines[3]) && (!necessaryLines.Contains(lines[9]) || !necessaryLines.Contains(lines[8])))
				{
					lines[9].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[9];
				}
				else if (!necessaryLines.Contains(lines[3]))
				{
					lines[3].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[3];
				}
				else
				{
					lines[12].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[12];
				}
				break;
			case 5:
				if (necessaryLines.Contains(lines[7]) && !necessaryLines.Contains(lines[10]))
				{
					lines[10].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[10];
				}
				else if (necessaryLines.Contains(lines[7]) && necessaryLines.Contains(lines[10]) && (!necessaryLines.Contains(lines[14]) || !necessaryLines.Contains(lines[15])))
				{
					lines[16].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[16];
				}
				else if (necessaryLines.Contains(lines[16]) && (!necessaryLines.Contains(lines[14]) || !necessaryLines.Contains(lines[10])))
				{
					lines[15].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[15];
				}
				else if (necessaryLines.Contains(lines[15]) && necessaryLines.Contains(lines[16]))
				{
					lines[14].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[14];
				}
				else
				{
					lines[15].gameObject.SetActive(value: true);
					necessaryLines[currentIndex - 1] = lines[15];
				}
				break;
			}
		}
		// Plays whether or not a line was found.
		sfx.PlayRandomPaint();
	}

	/// <summary>
	/// Handles one click on a dot or highlight; the click is ignored when it lands where the last
	/// active highlight already is.
	/// </summary>
	public void ClickDot(Image dot, bool playSound = true)
	{
		// The active highlight with the highest sibling index; positions go through
		// singleton.Polish and must match within 0.01 on both axes for the click to be skipped.
		Image lastHighlight = sketchHighlights.Where((Image x) => x.IsActive()).OrderBy((Image x) => x.transform.GetSiblingIndex()).LastOrDefault();
		if (lastHighlight != null && Mathf.Abs(singleton.Polish(dot.transform.position.x) - singleton.Polish(lastHighlight.transform.position.x)) < 0.01f && Mathf.Abs(singleton.Polish(dot.transform.position.y) - singleton.Polish(lastHighlight.transform.position.y)) < 0.01f)
		{
			return;
		}
		if (playSound)
		{
			sfx.PlayFastSFX("PaintPatternDot");
		}
		// First click of a pair: remember the dot, show the highlight of the first dot in the
		// order and return without checking anything.
		if (selectedDot == null)
		{
			selectedDot = dot;
			if (currentIndex != 1)
			{
				sketchHighlights[correctIndicesOrder[0]].gameObject.SetActive(value: true);
				// Under a "small" parent the highlight is also resized to the clicked dot's rect.
				if (!transform.parent.name.ToLower().Contains("small"))
				{
					sketchHighlights[correctIndicesOrder[0]].transform.position = new Vector3(dot.transform.position.x + singleton.Depolish(offsetX), dot.transform.position.y + singleton.Depolish(offsetY), -1.58f);
				}
				else
				{
					sketchHighlights[correctIndicesOrder[0]].transform.position = new Vector3(dot.transform.position.x + singleton.Depolish(0.07f), dot.transform.position.y + singleton.Depolish(0.07f), -1.58f);
					sketchHighlights[correctIndicesOrder[0]].rectTransform.sizeDelta = selectedDot.transform.gameObject.GetComponent<RectTransform>().rect.size;
				}
				// Dots take the colour of highlight 1 once clicked.
				dot.color = sketchHighlights[1].color;
			}
			else
			{
				sketchHighlights[correctIndicesOrder[0]].gameObject.SetActive(value: true);
			}
			// When currentIndex is 1 and the first dot is 3 or 4, the highlight is moved onto the
			// selected dot with the serialized offsets.
			if (currentIndex == 1 && (correctIndicesOrder[currentIndex - 1] == 3 || correctIndicesOrder[currentIndex - 1] == 4))
			{
				float x2 = selectedDot.transform.position.x + singleton.Depolish(offsetX);
				float y2 = selectedDot.transform.position.y + singleton.Depolish(offsetY);
				sketchHighlights[correctIndicesOrder[0]].rectTransform.position = new Vector3(x2, y2, -1.58f);
			}
			return;
		}
		// Correct only if the clicked object is the expected step's highlight and its parent is
		// that step's dot image.
		if (dot == sketchHighlights[correctIndicesOrder[currentIndex]] && dot.transform.parent.GetComponent<Image>() == sketchImages[correctIndicesOrder[currentIndex]])
		{
			TaskSoundManager.Instance.PlayMiniTaskComplete();
			EnableLine();
			// On sketch 0's background the new highlight is not switched on here.
			if (background.sprite != sketches[0])
			{
				sketchHighlights[correctIndicesOrder[currentIndex]].gameObject.SetActive(value: true);
			}
			if (transform.parent.name.ToLower().Contains("small"))
			{
				sketchHighlights[correctIndicesOrder[currentIndex]].transform.position = new Vector3(dot.transform.position.x + singleton.Depolish(0.07f), dot.transform.position.y + singleton.Depolish(0.07f), -1.58f);
				sketchHighlights[correctIndicesOrder[currentIndex]].rectTransform.sizeDelta = dot.transform.gameObject.GetComponent<RectTransform>().rect.size;
			}
			else
			{
				sketchHighlights[correctIndicesOrder[currentIndex]].transform.position = new Vector3(dot.transform.position.x + singleton.Depolish(offsetX), dot.transform.position.y + singleton.Depolish(offsetY), -1.58f);
			}
			// When currentIndex is 1, dots 1, 2 and 5 always use the serialized offsets, even
			// under a "small" parent.
			if (currentIndex == 1 && (correctIndicesOrder[currentIndex] == 1 || correctIndicesOrder[currentIndex] == 2 || correctIndicesOrder[currentIndex] == 5))
			{
				sketchHighlights[correctIndicesOrder[currentIndex]].transform.position = new Vector3(dot.transform.position.x + singleton.Depolish(offsetX), dot.transform.position.y + singleton.Depolish(offsetY), -1.58f);
			}
			dot.color = sketchHighlights[1].color;
			UpdateDots();
			// ResetTask restores currentIndex from currentSketch, so advancing it here does not
			// change which sketch the next reset shows.
			currentIndex++;
			// Clearing the selection sends the next click back through the first-click branch
			// before another match is checked.
			selectedDot = null;
			// With 6 steps this fires after the click that moves currentIndex from 5 to 6.
			if (currentIndex > correctIndicesOrder.Length - 1)
			{
				Invoke("TaskFinished", 1f);
			}
		}
		else
		{
			TaskSoundManager.Instance.PlayMiniTaskFail();
			// A wrong click hides the expected highlight, zeroes every highlight's alpha and
			// schedules TaskFailed one second later.
			sketchHighlights[correctIndicesOrder[currentIndex]].gameObject.SetActive(value: false);
			foreach (Image image in sketchHighlights)
			{
				image.color = new Color(image.color.r, image.color.g, image.color.b, 0f);
			}
			Invoke("TaskFailed", 1f);
			sfx.PlayFastSFX("PaintWrongDot");
		}
	}

	private void UpdateDots()
	{
		_ = selectedDot.name;
	}

	/// <summary>
	/// Same as a click, but without the dot sound.
	/// </summary>
	public void HandleTask(Image dot)
	{
		ClickDot(dot, playSound: false);
	}
}
