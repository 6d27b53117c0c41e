using System;
using System.Collections.Generic;

// Token: 0x020005D9 RID: 1497
[global::System.Serializable]
public partial class PlayerProperties
{
	// Token: 0x060023E4 RID: 9188
	public void InitRun()
	{
	}

	// Token: 0x060023E5 RID: 9189
	public void ApplyPlayerPropertiesDelta(Dictionary<string, string> delta)
	{
	}

	// Token: 0x060023E6 RID: 9190
	public Dictionary<string, string> ConvertToDictionary()
	{
		// This returns null, not an empty dictionary. Anything that enumerates the result or reads
		// keys from it must check for null first.
		return null;
	}

	// Token: 0x060023E7 RID: 9191
	public PlayerProperties()
	{
	}

	// Token: 0x040028E1 RID: 10465
	public bool canUsePet;

	// Token: 0x040028E2 RID: 10466
	public int readyState;

	// Token: 0x040028E3 RID: 10467
	public bool noMicMode;

	// Token: 0x040028E4 RID: 10468
	public string nickname;

	// Token: 0x040028E5 RID: 10469
	public string xp;

	// Token: 0x040028E6 RID: 10470
	public bool init;

	// Token: 0x040028E7 RID: 10471
	public bool isVoiceBanned;

	// Token: 0x040028E8 RID: 10472
	public bool isTestingMic;

	// Token: 0x040028E9 RID: 10473
	public bool usedRoomCode;

	// Token: 0x040028EA RID: 10474
	public bool playedGacha;

	// Token: 0x040028EB RID: 10475
	public string userTag;

	// Token: 0x040028EC RID: 10476
	public string steamId;

	// Token: 0x040028ED RID: 10477
	public string selectedFlightPass;

	// Token: 0x040028EE RID: 10478
	public string language;
}
