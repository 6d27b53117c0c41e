/*
 * Defines a ScriptableObject asset that stores one preset of game settings for a game mode; new
 * assets are made from the editor's Custom/DefaultSettings menu, and the class only holds values
 * with no behaviour of its own.
 */
using UnityEngine;

namespace Objects {
	[CreateAssetMenu(fileName = "DefaultSettings", menuName = "Custom/DefaultSettings")]
	public class DefaultSettings : ScriptableObject {
		public EGameMode gameMode;

		public string description;

		/// <summary>
		/// Stored as a plain int, unlike most settings here, which use types nested in
		/// GameSettings.
		/// </summary>
		public int impostorsNumber;

		public GameSettings.DiscussionTime discussionTime;

		public GameSettings.VotingTime votingTime;

		public GameSettings.PlayerVision crewmatesVision;

		public GameSettings.PlayerVision impostorsVision;

		public GameSettings.PlayerSpeed playersSpeed;

		public int tasksPerPlayer;

		public GameSettings.KillCooldown killCooldown;

		public GameSettings.EmergencyCooldown emergencyCooldown;

		public GameSettings.SabotageCooldown sabotageCooldown;

		public GameSettings.TaskBarVisibility taskBarVisibility;

		public GameSettings.VotingType votingType;

		public bool hideEjects;

		public bool proximityChat;

		public bool randomStartPositions;

		public bool flashlightModeGoose;

		public bool flashlightModeDuck;

		public GameSettings.EmergenciesNumber emergenciesNumber;

		public bool hasJester;
	}
}
