using System;
using UnityEngine;

// Token: 0x020005F9 RID: 1529
[Serializable]
public partial class TeleportLocationInfo
{
	// Token: 0x06002428 RID: 9256 RVA: 0x005399C0 File Offset: 0x005385C0
	public TeleportLocationInfo()
	{
	}

	// Token: 0x04002A20 RID: 10784
	public string teleporterID;

	// Token: 0x04002A21 RID: 10785
	public string nameOfRoom;

	// Token: 0x04002A22 RID: 10786
	public string connectedTeleporterID;

	// Token: 0x04002A23 RID: 10787
	public Vector2 position;

	// Token: 0x04002A24 RID: 10788
	public EMapDimension teleporterDimension;
}
