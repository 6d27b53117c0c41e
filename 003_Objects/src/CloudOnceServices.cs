using System;
using System.Collections.Generic;

/// <summary>
/// The game's cloud services: the server's properties, the match's player data and the player's
/// inventory. There is no cloud server here: the properties keep their defaults and the inventory
/// stays as last downloaded (empty).
/// </summary>
public static class CloudOnceServices
{
	/// <summary>The server's settings.</summary>
	public class ServerProperties
	{
		/// <summary>How many ads a day may give coins.</summary>
		public int AllowedDailyAdForCoins = 5;
	}

	/// <summary>The match's data of each player, by kind.</summary>
	public class MatchActor
	{
		private readonly Dictionary<Type, object> players = new Dictionary<Type, object>();

		public T GetPlayer<T>() where T : class, new()
		{
			if (!players.TryGetValue(typeof(T), out object player))
				players[typeof(T)] = player = new T();
			return (T)player;
		}
	}

	/// <summary>The player's inventory on the server, as last downloaded.</summary>
	public class PlayerInventoryActor
	{
		public readonly List<CloudPlayerData.PlayerInventory> Inventory = new List<CloudPlayerData.PlayerInventory>();

		/// <summary>Downloads the inventory again, then gives it to the callback.</summary>
		public void ForceDownloadUpdate(Action<List<CloudPlayerData.PlayerInventory>> onDone) => onDone?.Invoke(Inventory);
	}

	public static readonly ServerProperties serverProperties = new ServerProperties();

	public static readonly MatchActor matchActor = new MatchActor();

	public static readonly PlayerInventoryActor playerInvActor = new PlayerInventoryActor();
}
