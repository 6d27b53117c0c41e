/*
 * Holds the fields of a tutorial menu panel, grouped by separators. A maps data asset and a list
 * of its map entries go with a current index into that list. Other groups cover the tutorial start
 * and continue widgets, an explore section with one map's icon, name, description and sandbox
 * button, and gamepad state with a right-stick input action and two flags.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class TutorialPanelHandler : MonoBehaviour
{
	// Fields
	[Separator("Data", true)]
	[SerializeField]
	private MapsData mapsData; // 0x20
	/// <summary>
	/// Its elements are the nested MapBubble type of MapsData, the same asset type serialized in
	/// mapsData.
	/// </summary>
	private List<MapsData.MapBubble> availableMaps; // 0x28
	private int mapIndex; // 0x30
	[Separator("Tutorial", true)]
	[SerializeField]
	private TutorialStartHandler tutorialStartHandler; // 0x38
	[SerializeField]
	private ModularUIButtonHandler tutorialModularHandler; // 0x40
	[SerializeField]
	private TMP_Text continueTutorialMessage; // 0x48
	[SerializeField]
	private GameObject tutorialNotification; // 0x50
	[Separator("Explore", true)]
	[SerializeField]
	private Image mapIcon; // 0x58
	[SerializeField]
	private TMP_Text mapName; // 0x60
	[SerializeField]
	private TMP_Text mapDescription; // 0x68
	[SerializeField]
	private ModularUIButtonHandler sandboxButton; // 0x70
	[Separator("Gamepad", true)]
	[SerializeField]
	private GamepadNavHelper gamepadNavHelper; // 0x78
	[SerializeField]
	private GameObject mapBorder; // 0x80
	private InputAction rJoystickAction; // 0x88
	private bool releasedAfterSelecting; // 0x90
	private bool switchedMaps; // 0x91
}
