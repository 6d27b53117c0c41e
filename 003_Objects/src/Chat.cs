using System;
using UnityEngine;

// Token: 0x020005D3 RID: 1491
[global::System.Serializable]
public partial class Chat
{
	// Token: 0x060023DA RID: 9178
	public Chat(string id, string userId, ChatType t, string m)
	{
	}

	// Token: 0x040028CE RID: 10446
	public string chatId;

	// Token: 0x040028CF RID: 10447
	public string sender;

	// Token: 0x040028D0 RID: 10448
	public ChatType type;

	// Token: 0x040028D1 RID: 10449
	public string message;
}
