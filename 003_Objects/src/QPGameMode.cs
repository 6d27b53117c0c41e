using System;
using System.Collections.Generic;
using Objects;
using UnityEngine;

// Token: 0x020005DF RID: 1503
[global::System.Serializable]
public class QPGameMode
{
	// Token: 0x060023FE RID: 9214
	public static QPGameMode SerialiseForPlugin(QPGameMode GM)
	{
		// This returns null whatever GM is, so the caller gets no copy to send.
		return null;
	}

	// Token: 0x060023FF RID: 9215
	public QPGameMode ApplySettings()
	{
		// This returns null, not this instance, so chained calls on the result throw.
		return null;
	}

	// Token: 0x06002400 RID: 9216
	public QPGameMode()
	{
	}

	// Token: 0x04002906 RID: 10502
	public string Name;

	// Token: 0x04002907 RID: 10503
	public bool Enabled;

	// Token: 0x04002908 RID: 10504
	public int LevelRequired;

	// Token: 0x04002909 RID: 10505
	public int Difficulty;

	// Token: 0x0400290A RID: 10506
	public int MinPlayers;

	// Token: 0x0400290B RID: 10507
	public int ModeMinimumPlayers;

	// Token: 0x0400290C RID: 10508
	public bool IgnoreLanguageFilter;

	// Token: 0x0400290D RID: 10509
	public int MapRotateAfterNumGames;

	// Token: 0x0400290E RID: 10510
	public List<int> AllowedMaps;

	// Token: 0x0400290F RID: 10511
	public string Description;

	// Token: 0x04002910 RID: 10512
	public bool IsSocialDeceptionGame;

	// Token: 0x04002911 RID: 10513
	public Dictionary<string, float> Settings;

	// Token: 0x04002912 RID: 10514
	public Sprite GameModeIcon;

	// Token: 0x04002913 RID: 10515
	public GameSettings GameSettings;
}
