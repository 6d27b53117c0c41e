using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Prefabs.UI.Task_Panels.Common;
using Handlers.GameHandlers.TaskHandlers;
using Handlers.GameHandlers;

/// <summary>
/// Statue repair panel: one of the statue parts is chosen at random each time the panel opens.
/// </summary>
public class FixStatue : TaskPanel
{
	[SerializeField] private Image[] parts;
	[SerializeField] private Image circleImage;
	[SerializeField] private SfxGroup sfx;

	[Header("Canvas")]
	[SerializeField] private RectTransform mainFrame;

	[SerializeField] private GamepadCursor gamepadCursor;

	private Canvas canvas;
	private int disabledPart;

	protected override void OnEnable()
	{
		base.OnEnable();

		for (int i = 0; i < parts.Length; i++)
		{
			parts[i].color = Color.white;
			parts[i].raycastTarget = false;
		}

		// Range upper bound is exclusive, so only the first five parts can be picked; parts needs
		// at least five entries.
		disabledPart = Random.Range(0, 5);
		// Removing the Pin component marks this part as the one to fix.
		Destroy(parts[disabledPart].GetComponent<Pin>());

		//Circle
		circleImage.rectTransform.localScale = new Vector2(4263.0156f, 0);
		circleImage.raycastTarget = false;
		circleImage.DOFade(0, 0.5f).SetDelay(1);
	}

	/// <summary>The loose part keeps its pin again, so the next opening loosens one part only.</summary>
	private void OnDisable()
	{
		if (parts[disabledPart].GetComponent<Pin>() == null)
			parts[disabledPart].gameObject.AddComponent<Pin>();
	}

	/// <summary>A click on the loose part (the one without its pin) pins it back: the statue is fixed.</summary>
	private void Update()
	{
		if (taskFinished || !Input.GetMouseButtonDown(0)
			|| !RectTransformUtility.RectangleContainsScreenPoint(parts[disabledPart].rectTransform, Input.mousePosition, null))
			return;
		parts[disabledPart].gameObject.AddComponent<Pin>();
		sfx.Play();
		CompleteTask();
	}
}
