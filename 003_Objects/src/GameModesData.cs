/*
 * A scriptable asset, created from the Scriptable Data menu, that maps each game mode to its
 * GameModeData and keeps an array of modes used as filters. The nested ModeBubble holds a mode's
 * menu presentation: name, icons, description, visibility flags and quick-play exclusion. It also
 * holds the maps the mode excludes and its player-count limits.
 */
using System;
using Managers;
using UnityEngine;

[CreateAssetMenu(fileName = "GameModes", menuName = "Scriptable Data/Game Modes")]
public partial class GameModesData : RaldeTra
{
	[SeparatorAttribute("Data", true)]
	public Utilities.SerializableDictionary<global::EGameMode, GameModeData> modesMenu;

	public global::EGameMode[] gameModeFilters;

	[Serializable]
	public partial class ModeBubble
	{
		public int id;

		public string name;

		public Sprite icon;

		public Sprite settingsIcon;

		public Sprite QPicon;

		public string translate_id;

		[TextArea]
		public string description;

		public bool isHidden;

		public byte priorityOrder;

		public bool EventOnly;

		public bool excludeFromQP;

		public EMap[] excludedMaps;

		/// <summary>
		/// The inspector keeps this range between 1 and 16 players.
		/// </summary>
		[MinMaxRange(1f, 16f)]
		public MinMaxRangeInt maxPlayerRange;

		public byte defaultMaxPlayerValue;

		public byte privateGameMaxPlayersInLobby;

		public bool privatePublicCanBeChanged;

		public bool onlyShowOtherMapsWithSameMode;

		public MinMaxRangeInt GetMaxPlayerRange()
		{
			return maxPlayerRange;
		}
	}
}
