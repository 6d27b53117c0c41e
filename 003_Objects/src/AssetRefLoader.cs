using System.Collections.Generic;
using Objects;
using UnityEngine;

/// <summary>The game's asset references: the database of the unlockables.</summary>
public class AssetRefLoader : MonoBehaviour
{
	public class Database
	{
		public List<UnlockableInfo> Items = new List<UnlockableInfo>();
	}

	public static AssetRefLoader Instance => StaticInstanceHandler<AssetRefLoader>.Instance;

	public readonly Database UnlockableDatabase = new Database();
}
