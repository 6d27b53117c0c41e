using UnityEngine;

/// <summary>The panel listing a gacha machine's unlockables, and the gamepad helper that moves through it.</summary>
public class GachaUnlockablesPanel : MonoBehaviour
{
	public GamepadTaskHelper gamepadTaskHelper;
}
