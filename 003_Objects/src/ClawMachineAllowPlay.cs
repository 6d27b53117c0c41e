using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A claw machine's play control in the scene: which machine it plays, its button, its name tag,
/// and the gamepad helpers selected on its left and right when a gamepad connects or goes.
/// </summary>
public class ClawMachineAllowPlay : MonoBehaviour
{
	public string MachineName;

	public Image ClawButton;

	public TMP_Text nameText;

	public GamepadTaskHelper leftSelection;

	public GamepadTaskHelper rightSelection;

	public void SetName(string displayName)
	{
		if (nameText != null)
			nameText.text = displayName;
	}
}
