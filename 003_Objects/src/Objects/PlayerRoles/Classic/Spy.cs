/*
 * Keeps the list of player ids this Spy has revealed and keeps other clients' copies in step
 * through replication. AddRevealPlayer appends a new id and dispatches the whole list as one
 * joined string. OnReplication appends the ids it receives, or clears the list when the string is
 * empty. When the local player's instance is destroyed, it sends an empty list so the other copies
 * clear theirs.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;
using Managers;
using Utilities;

namespace Objects.PlayerRoles.Classic
{
	[Preserve]
	[RegisterRole(RoleType.Spy)]
	public partial class Spy : Duck
	{
		/// <summary>
		/// Revealed ids. AddRevealPlayer never adds an id twice, and IsRevealed only reads the
		/// list.
		/// </summary>
		private List<string> revealedPlayers = new List<string>();

		public override string Name { get { return Locale.Get(RoleNameLabel, SUBCATEGORY); } }
		public override string SpotlightText { get { return Locale.Get(RoleSpotlightTextLabel, SUBCATEGORY); } }
		public override bool HasSpotlightOverride { get { return false; } }
		public override int Difficulty { get { return FACTION_2_DIFFICULTY; } }

		public override void OnDestroy()
		{
			if (Player == PlayerManager.LocalPlayerScript)
			{
				// This resets the flag that AddRevealPlayer sets on the first reveal.
				addAbilityReplicationDetails = false;

				// An empty Data02 is the value OnReplication treats as clearing the list.
				Dictionary<byte, object> data = new Dictionary<byte, object>
				{
					{ (byte)ReplicationKeys.RoleAbility, (int)ReplicationActions.Default },
					{ (byte)ReplicationKeys.Data01, nameof(AbilityReplicationParams.ACTIVE) },
					{ (byte)ReplicationKeys.Data02, "" },
				};

				PlayerEvents.DispatchReplication(data);
			}

			base.OnDestroy();
		}

		public override void OnReplication(params string[] replicationData)
		{
			if (replicationData[1] == nameof(AbilityReplicationParams.ACTIVE))
			{
				if (replicationData[2] == "")
				{
					revealedPlayers.Clear();
				}
				else
				{
					// Each id from the separated string is appended without a duplicate check.
					foreach (string player in replicationData[2].Split(Barebones.Utils.COMMAVALUES_SEPARATOR))
					{
						revealedPlayers.Add(player);
					}
				}
			}
		}

		public void AddRevealPlayer(string id)
		{
			if (!revealedPlayers.Contains(id))
			{
				// This is checked before Add, so it is true only for the first id. The flag is set
				// after the dispatch.
				bool isFirstReveal = revealedPlayers.Count == 0;

				revealedPlayers.Add(id);

				// The full list is sent, not just the new id. After revealing "p1" and then "p2",
				// the second dispatch carries both.
				Dictionary<byte, object> data = new Dictionary<byte, object>
				{
					{ (byte)ReplicationKeys.RoleAbility, (int)ReplicationActions.Default },
					{ (byte)ReplicationKeys.Data01, nameof(AbilityReplicationParams.ACTIVE) },
					{ (byte)ReplicationKeys.Data02, string.Join(Barebones.Utils.COMMA, revealedPlayers) },
				};

				PlayerEvents.DispatchReplication(data);

				if (isFirstReveal)
				{
					addAbilityReplicationDetails = true;
				}
			}
		}

		public bool IsRevealed(string id)
		{
			return revealedPlayers.Contains(id);
		}
	}
}
