using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The card's parts the gift box reveal drives: its panels, its colours and the box opening.
/// </summary>
public partial class GachaCardHandler
{
	[Header("Giftbox")]
	public GameObject heartQueenPromoter;
	public GameObject RatePanel;
	public List<GameObject> gamepadCardObjects = new List<GameObject>();
	[SerializeField] private GameObject progressBar;
	[SerializeField] private GameObject idlePanel;
	[SerializeField] private GameObject content;
	[SerializeField] private Image okButtonImage;
	[SerializeField] private Color[] gachaColors;
	[SerializeField] private float openDuration = 0.5f;

	/// <summary>Set once the card's pictures may be shown.</summary>
	public bool areAssetsAvailable;

	/// <summary>True once the card has loaded its item (its loading object is off).</summary>
	public bool AllAssetsLoaded => !loadingObj.activeSelf;

	/// <summary>The colour of the card's OK button.</summary>
	public Color CardOKButtonColor
	{
		get => okButtonImage != null ? okButtonImage.color : Color.white;
		set { if (okButtonImage != null) okButtonImage.color = value; }
	}

	public void ToggleProgressBar(bool active) => progressBar?.SetActive(active);

	public void ToggleIdlePanelUI(bool active) => idlePanel?.SetActive(active);

	public void ToggleContent(bool active) => content?.SetActive(active);

	/// <summary>Tints the card with the gift's colour set (1 to 5); -1 leaves it as it is.</summary>
	public void SetMolangGachaColors(int colorSet)
	{
		if (gachaColors != null && colorSet >= 1 && colorSet <= gachaColors.Length)
			card.color = gachaColors[colorSet - 1];
	}

	/// <summary>Opens the box: the card fades in over openDuration, then shows its content.</summary>
	public IEnumerator C_OpenGiftbox()
	{
		cv.alpha = 0f;
		cv.blocksRaycasts = true;
		for (float t = 0f; t < openDuration; t += Time.deltaTime)
		{
			cv.alpha = t / openDuration;
			yield return null;
		}
		cv.alpha = 1f;
		ToggleContent(true);
	}

	/// <summary>Closes the box: the card hides and stops taking clicks.</summary>
	public void CloseGiftbox()
	{
		cv.alpha = 0f;
		cv.blocksRaycasts = false;
		ToggleContent(false);
	}
}
