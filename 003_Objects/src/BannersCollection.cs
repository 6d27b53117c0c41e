using System;
using System.Collections.Generic;

/// <summary>
/// Every profile banner the game offers, with how each is got: bought ("basic", with its price),
/// earned on the battle pass ("bp_point", at its grid place) or by level ("level").
/// </summary>
[Serializable]
public class BannersCollection
{
	[Serializable]
	public class BattlePassLock
	{
		/// <summary>Whether the banner stays locked until its battle pass point is reached.</summary>
		public bool pointLock;
	}

	[Serializable]
	public class Data
	{
		public string bannerId;

		public string type;

		public int price;

		public int gridX;

		public int gridY;

		public BattlePassLock battlePassLockObject;
	}

	public List<Data> banners = new List<Data>();
}
