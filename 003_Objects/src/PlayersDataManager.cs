using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

/// <summary>The session's player data: who the local player is, and the entity ids handed back for reuse.</summary>
public class PlayersDataManager : MonoBehaviour
{
	/// <summary>Ids handed back (a despawned decoy's key), to be given out again.</summary>
	public class IDsCounter
	{
		public readonly Queue<string> ReturnedIDs = new Queue<string>();

		public void BringBackID(string id)
		{
			if (!string.IsNullOrEmpty(id) && !ReturnedIDs.Contains(id))
				ReturnedIDs.Enqueue(id);
		}
	}

	public class SessionData
	{
		/// <summary>The local player's entity key.</summary>
		public string CurrentPlayerID => PlayableEntity.Instance != null ? PlayableEntity.Instance.Key : null;

		public readonly IDsCounter startIDsCounter = new IDsCounter();
	}

	public readonly SessionData Session = new SessionData();
}
