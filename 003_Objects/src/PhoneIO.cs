/*
 * Task panel that keeps an inspector-set id and interactable, plus a phone handler that callers
 * supply later.
 */
#nullable disable
using APIs.DragAndDrop;
using Handlers.GameHandlers.SpecialBehaviour;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;

public partial class PhoneIO : TaskPanel
{
	[SerializeField]
	private string id;

	[SerializeField]
	private Interactable interactable;

	/// <summary>
	/// Not serialized, so it stays null until SetPhoneHandler runs.
	/// </summary>
	private EagletonPhoneHandler phoneHandler;

	public void SetPhoneHandler(EagletonPhoneHandler handler)
	{
		this.phoneHandler = handler;
	}
}
