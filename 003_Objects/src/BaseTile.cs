using System;
using UnityEngine;

// Token: 0x020005ED RID: 1517
public class BaseTile
{
	// Token: 0x06002411 RID: 9233 RVA: 0x005399C0 File Offset: 0x005385C0
	public BaseTile()
	{
	}

	// Token: 0x040029C2 RID: 10690
	public Vector2 CellPosition;

	// Token: 0x040029C3 RID: 10691
	public bool Occupied;

	// Token: 0x040029C4 RID: 10692
	public int Type;
}
