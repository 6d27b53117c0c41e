/*
 * Puts the bow back to a fixed position, pivot, rotation and grey tint each time the panel is
 * enabled. GrabBow installs a pointer-down handler that swaps the bow for a poof effect and
 * completes the task.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Prefabs.UI.Task_Panels.Common;
using Handlers.GameHandlers.TaskHandlers;

public class GetBow : TaskPanel
{
	[SerializeField] private GameObject poofPrefab;
	[SerializeField] private GameObject bow;
	[SerializeField] private SfxGroup sfx;

	protected override void OnEnable()
	{
		base.OnEnable();
		bow.transform.localPosition = new Vector2(-167.5f, -126.3f);
		bow.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
		bow.transform.eulerAngles = new Vector3(0, 0, 150);
		bow.transform.localScale = new Vector3(1, 1, 1);
		bow.transform.GetChild(1).GetComponent<Image>().color = new Color32(201, 201, 201, 255);
		// The trigger is turned back on because the press handler disables it.
		bow.GetComponent<EventTrigger>().enabled = true;
	}

	public void GrabBow()
	{
		EventTrigger trigger = bow.GetComponent<EventTrigger>();

		// Clearing first keeps repeated GrabBow calls from adding duplicate handlers.
		trigger.triggers.Clear();

		EventTrigger.Entry pointerDown = new EventTrigger.Entry();
		pointerDown.eventID = EventTriggerType.PointerDown;
		pointerDown.callback.AddListener((eventData) =>
		{
			// The bow pressed is taken: it goes in a poof, and the task is done.
			Instantiate(poofPrefab, bow.transform.position, Quaternion.identity, bow.transform.parent);
			trigger.enabled = false;
			bow.SetActive(false);
			CompleteTask();
		});
		trigger.triggers.Add(pointerDown);
	}

}
