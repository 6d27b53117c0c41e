/*
 * Each coin click hides the coin's image and shows its first child's image. The task completes
 * once every coin's child image is showing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Prefabs.UI.Task_Panels.Common;
using Handlers.GameHandlers.TaskHandlers;

public class PickCoins : TaskPanel
{
	[SerializeField] private SfxGroup sfx;

	[SerializeField] private GameObject[] coins;

	[Header("Canvas")]
	[SerializeField] private RectTransform mainFrame;

	private Canvas canvas;

	protected override void OnEnable()
	{
		base.OnEnable();
	}

	private void OnDisable()
	{
	}

	public void ClickCoin(GameObject coin)
	{
		coin.GetComponent<Image>().enabled = false;
		coin.transform.GetChild(0).GetComponent<Image>().enabled = true;
		// The win check runs 0.1 s after the click instead of immediately.
		Invoke(nameof(CheckWin), 0.1f);
	}

	private void SetRaycast(GameObject obj, bool active)
	{
		obj.GetComponent<EventTrigger>().enabled = active;
	}

	private void CheckWin()
	{
		bool win = true;

		// Any coin whose child image is still hidden blocks the win.
		if (coins.Any(x => x.transform.GetChild(0).GetComponent<Image>().enabled == false))
			win = false;

		if (win)
		{
			CompleteTask();
		}
	}

}
