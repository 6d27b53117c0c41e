using System;
using System.Collections.Generic;

// Token: 0x020005E6 RID: 1510
[global::System.Serializable]
public class CurrencyScorePackage
{
	// Token: 0x06002405 RID: 9221
	public CurrencyScorePackage()
	{
	}

	/// <summary>
	/// Rebuilds a package sent over the network: one group of four slots per currency, its type
	/// followed by the session score, the pet bonuses and the bounty.
	/// </summary>
	public CurrencyScorePackage(object[] data)
	{
		this.currencyScores = new Dictionary<string, CurrencyScore>();
		for (int i = 0; i + 3 < data.Length; i += 4)
		{
			this.currencyScores[(string)data[i]] = new CurrencyScore
			{
				sessionScore = (int)data[i + 1],
				petBonuses = (int)data[i + 2],
				bounty = (int)data[i + 3]
			};
		}
	}

	// Token: 0x06002406 RID: 9222
	public int GetValue(string type, string currencyType)
	{
		// This returns 0 for any type and currencyType, whether or not currencyScores has an entry
		// for them.
		return 0;
	}

	// Token: 0x06002407 RID: 9223
	public void SetValue(string type, string currencyType, int value, bool set = false)
	{
	}

	// Token: 0x06002408 RID: 9224
	public void CopyValues(string type, CurrencyScorePackage package)
	{
	}

	// Token: 0x06002409 RID: 9225
	public bool HasPetBonus()
	{
		// This returns false for every package, whatever currencyScores holds.
		return default(bool);
	}

	// Token: 0x040029A6 RID: 10662
	public Dictionary<string, CurrencyScore> currencyScores;

	/// <summary>The XP of the round, set by the score package that holds this one.</summary>
	public int xp;

	/// <summary>The XP modifier as a factor (the sent value divided by 1000).</summary>
	public float globalModifierXP;
}
