using System;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.SettingsHandler;

public class MaybeToggleSettingValueHandler : SettingValueHandler
{
	[Serializable]
	public enum MaybeState : byte
	{
		No,
		Yes,
		Maybe,
		/// <summary>The chance steps of a role setting: off and on are No and Yes; the rest give a role its chance.</summary>
		OFF = No,
		ON = Yes,
		PLS20 = Maybe + 1,
		PLS40,
		PLS60,
		PLS80,
		NORMAL,
		LOW,
		HIGH
	}

	public Button button;

	public GameObject maybeObj;

	public GameObject yesObj;

	public bool isUpcoming;

	private MaybeState internalState;

	/// <summary>
	/// Public delegate field, so callers can assign or combine handlers. It stays null until one is
	/// attached.
	/// </summary>
	public Action<MaybeState> OnStateChanged;

	private void Start()
	{
	}

	public override void SetValueToUI(float value)
	{
	}

	public override float GetValueFromUI()
	{
		return default(float);
	}

	public override void SetInteractable(bool interactable)
	{
	}

	public override void RefreshSettings()
	{
	}

	public override string GetValueFromUIString()
	{
		return null;
	}

	private void OnButtonClicked()
	{
	}
}
