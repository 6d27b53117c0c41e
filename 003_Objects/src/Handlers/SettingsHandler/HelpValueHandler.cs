using UnityEngine;
using UnityEngine.UI;

namespace Handlers.SettingsHandler;

public partial class HelpValueHandler : MonoBehaviour
{
	/// <summary>
	/// Public, so Unity serializes it and each instance's value is set in the inspector.
	/// </summary>
	public string settingId;

	/// <summary>
	/// Private but serialized, so the image is assigned in the inspector, not from code.
	/// </summary>
	[SerializeField]
	private Image maybeQuestionMark;

	private SettingValueHandler linkedSetting;

	private bool initialized;

	private bool hidden;

	public void Initialize()
	{
	}

	private void FixedUpdate()
	{
	}

	public void ForceUpdate(bool overrideNewSettings = false)
	{
	}

	public int GetValue()
	{
		return default(int);
	}

	public void SetValue(int value)
	{
	}

	private void TurnOffAll()
	{
	}

	public void Show()
	{
	}

	public void Hide()
	{
	}
}
