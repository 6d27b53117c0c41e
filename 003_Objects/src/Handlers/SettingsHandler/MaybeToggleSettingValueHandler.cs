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
		if (button != null)
			button.onClick.AddListener(OnButtonClicked);
		RefreshSettings();
	}

	public override void SetValueToUI(float value)
	{
		internalState = (MaybeState)Mathf.Clamp(Mathf.RoundToInt(value), 0, (int)MaybeState.HIGH);
		RefreshSettings();
	}

	public override float GetValueFromUI()
	{
		return (float)internalState;
	}

	public override void SetInteractable(bool interactable)
	{
		if (button != null)
			button.interactable = interactable;
	}

	public override void RefreshSettings()
	{
		// Yes shows its mark, Maybe (and a chance step) its own; No shows neither.
		if (yesObj != null)
			yesObj.SetActive(internalState == MaybeState.Yes);
		if (maybeObj != null)
			maybeObj.SetActive(internalState >= MaybeState.Maybe);
	}

	public override string GetValueFromUIString()
	{
		return internalState.ToString();
	}

	private void OnButtonClicked()
	{
		// A click goes round No, Yes and (for an upcoming role, which can't be sure yet) Maybe.
		internalState = internalState switch
		{
			MaybeState.No => MaybeState.Yes,
			MaybeState.Yes => isUpcoming ? MaybeState.Maybe : MaybeState.No,
			_ => MaybeState.No
		};
		RefreshSettings();
		SetValue();
		OnStateChanged?.Invoke(internalState);
	}
}
