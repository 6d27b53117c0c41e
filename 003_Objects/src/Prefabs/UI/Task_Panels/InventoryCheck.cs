/*
 * A matching task. ResetGame shuffles the sprite list, makes entry 14 the target, shows it on the
 * note symbol named "NoteSymbol (14)" with three other note symbols showing non-target sprites,
 * and fills the shelf buttons. Each click on a button showing the target disables that button,
 * plays the cross animation and counts, and the third such click completes the task. A wrong click
 * before then shows the X animation and, after 0.5 seconds, re-enables the buttons, redraws the
 * shelf and zeroes the count, while the target stays the same.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Prefabs.UI.Task_Panels;

public class InventoryCheck : TaskPanel
{
	[SerializeField]
	private List<Sprite> sprites;

	[SerializeField]
	private List<GameObject> noteSymbols;

	[SerializeField]
	private List<GameObject> buttons;

	[SerializeField]
	private Animator animatorCross;

	[SerializeField]
	private Animator animatorX;

	[SerializeField]
	private AudioClip[] audioClipCross;

	[SerializeField]
	private AudioClip audioClipWrong;

	[SerializeField]
	private GamepadTaskHelper gamepadTaskHelper;

	private List<Sprite> listSprites;

	private List<Sprite> spritesList;

	private Sprite selectSprite;

	/// <summary>
	/// Correct picks since the last reset or wrong click.
	/// </summary>
	private int count;

	protected override void OnEnable()
	{
		Main.M.SfxGroup.Play(SfxID.SND_TaskStartTvStatic);
		_panelContentsParent.RespectAndDoTask(delegate
		{
			animatorCross.gameObject.SetActive(value: false);
			animatorX.gameObject.SetActive(value: false);
			gamepadTaskHelper.OnNetworkConnect();
			ResetGame();
		}, delegate
		{
			// The second delegate also releases the gamepad helper and re-enables every button
			// that has a Button component.
			gamepadTaskHelper.OnNetworkDisconnect();
			gamepadTaskHelper.PanelClosed();
			ResetGame();
			foreach (GameObject button in buttons)
			{
				Button component = button.GetComponent<Button>();
				if (component != null)
				{
					component.interactable = true;
				}
			}
		});
	}

	private void ResetGame()
	{
		System.Random random = new System.Random();
		count = 0;
		animatorCross.gameObject.SetActive(value: false);
		animatorCross.StopPlayback();
		animatorX.gameObject.SetActive(value: false);
		animatorX.StopPlayback();
		// Needs at least 15 sprites, since index 14 is read.
		listSprites = sprites.OrderBy((Sprite item) => random.Next()).ToList();
		selectSprite = listSprites[14];
		spritesList = new List<Sprite>(listSprites);
		// A copy without the target, so the note symbols' decoys never show it.
		spritesList.RemoveAt(14);
		NoteSymbolAtStart();
		InventroyListAtStart();
	}

	private void NoteSymbolAtStart()
	{
		// The target note symbol is found by name, and at least three other note symbols are
		// needed.
		GameObject item = noteSymbols.Find((GameObject closeButton) => closeButton.name == "NoteSymbol (14)");
		item.GetComponent<Image>().sprite = listSprites[14];
		List<GameObject> list = ShuffleListObjects(noteSymbols);
		list.Remove(item);
		for (int i = 0; i < 3; i++)
		{
			GameObject gameObject = list[i];
			gameObject.GetComponent<Image>().sprite = spritesList[i];
		}
	}

	/// <summary>
	/// Three shuffled shelf slots always show the target; the rest are drawn at random with repeats
	/// from the full list.
	/// </summary>
	private void InventroyListAtStart()
	{
		List<GameObject> list = ShuffleListObjects(buttons);
		int placed = 0;
		foreach (GameObject item in list)
		{
			int index = Random.Range(0, sprites.Count);
			// Extra slots draw from the full list, so they may show the target too; any target
			// click counts, so four target slots still complete the task on the third click.
			Sprite sprite = placed++ < 3 ? selectSprite : sprites[index];
			item.GetComponent<Image>().sprite = sprite;
		}
	}

	public void OnClick(GameObject x)
	{
		Sprite sprite = x.GetComponent<Image>().sprite;
		// Sprites are compared by reference.
		if (sprite == selectSprite)
		{
			count++;
			x.GetComponent<Button>().interactable = false;
			animatorCross.gameObject.SetActive(value: true);
			animatorCross.StopPlayback();
			animatorCross.Play("InteractCross", 0, 0f);
			animatorCross.transform.GetChild(2).gameObject.SetActive(false);
			Main.M.SfxGroup.SpawnOneShot(audioClipCross.GetRandomElement());
			WinCondition();
		}
		else if (count < 3)
		{
			animatorX.gameObject.SetActive(value: true);
			animatorX.StopPlayback();
			animatorX.Play("InteractWrong", 0, 0f);
			Main.M.SfxGroup.SpawnOneShot(audioClipWrong);
			StartCoroutine(DelayRestart());
		}
	}

	private void WinCondition()
	{
		if (count == 3)
		{
			CompleteTask();
		}
	}

	private IEnumerator DelayRestart()
	{
		yield return new WaitForSeconds(0.5f);
		DestroyAllClones();
		InventroyListAtStart();
		count = 0;
	}

	private void DestroyAllClones()
	{
		buttons.ForEach(delegate(GameObject c)
		{
			c.GetComponent<Button>().interactable = true;
		});
	}
}
