using System;
using UnityEngine;

// Token: 0x020005D5 RID: 1493
[global::System.Serializable]
public class NPCColliders
{
	// Token: 0x060023DD RID: 9181
	public NPCColliders()
	{
	}

	// Token: 0x040028D6 RID: 10454
	public Vector2[] proxPoints;
}
