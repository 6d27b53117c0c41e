using System;

// Token: 0x020005D6 RID: 1494
[global::System.Serializable]
public class NPCPlayer
{
	// Token: 0x060023DE RID: 9182
	public NPCPlayer(int id, string name, int pronounValue)
	{
	}

	// Token: 0x040028D7 RID: 10455
	public int actorNum;

	// Token: 0x040028D8 RID: 10456
	public string chosenName;

	// Token: 0x040028D9 RID: 10457
	public bool nicknamePending;

	// Token: 0x040028DA RID: 10458
	public int pronoun;
}
