/*
 * Holds what one room entry in a room list displays: text fields for the room's name, mode,
 * players, map, ping, language and minimum level, plus indicator objects and selection visuals.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Objects.UI;
namespace Handlers.MenuSceneHandlers;

public partial class RoomPrefabHandler : MonoBehaviour
{
	[HideInInspector]
	public RoomInfo room;

	[HideInInspector]
	public string region;

	[SerializeField]
	private TextMeshProUGUI roomName;

	[SerializeField]
	private TextMeshProUGUI roomMode;

	[SerializeField]
	private TextMeshProUGUI roomPlayers;

	[SerializeField]
	private TextMeshProUGUI roomMap;

	[SerializeField]
	private TextMeshProUGUI roomPing;

	[SerializeField]
	private TextMeshProUGUI roomLanguage;

	[SerializeField]
	private TextMeshProUGUI roomMinLevel;

	[SerializeField]
	private GameObject voiceChatImage;

	/// <summary>
	/// Paired with voiceChatImage, one object for each voice-chat state.
	/// </summary>
	[SerializeField]
	private GameObject noVoiceChatImage;

	[SerializeField]
	private GameObject selectedBorder;

	[SerializeField]
	private bool isHangingOut;

	[SerializeField]
	private TextMeshProUGUI roomTopicText;

	[SerializeField]
	private GameObject roomTopic;

	[SerializeField]
	private GameObject roomMature;

	[SerializeField]
	private Image backgroundImage;

	[SerializeField]
	private Image highlightBorder;

	/// <summary>
	/// Excluded from Unity serialization, so an instantiated copy starts unselected instead of
	/// taking the prefab's value.
	/// </summary>
	[NonSerialized]
	public bool isSelected;

	private global::ProfanityFilter.ProfanityFilter.ProfanityFilter filter;
}
