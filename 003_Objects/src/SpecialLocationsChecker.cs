using UnityEngine;

// Token: 0x020005EE RID: 1518
public static class SpecialLocationsChecker
{
	// Token: 0x06002416 RID: 9238 RVA: 0x00757250 File Offset: 0x00755E50
	static SpecialLocationsChecker()
	{
	}

	// Token: 0x06002412 RID: 9234 RVA: 0x00756B20 File Offset: 0x00755720
	private static double CircleDistance(Vector2 playerPos, Vector2 circlePos)
	{
		// Always returns zero, whatever positions are passed in.
		return 0.0;
	}

	// Token: 0x06002413 RID: 9235 RVA: 0x007571C0 File Offset: 0x00755DC0
	private static bool OvalDistance(Vector2 playerPos, Vector2 ovalPos, Vector2 ovalRadius)
	{
		// Always returns false, so no point ever counts as inside an oval.
		return false;
	}

	// Token: 0x06002414 RID: 9236 RVA: 0x00756BE0 File Offset: 0x007557E0
	public static SpecialLocationsChecker.EnvKillPlaces KilledNearEnvLocation(EMap map, Vector2 playerPosition, out Vector2 envLocation)
	{
		// The out value is always the origin and the result always NONE, so callers never see an
		// environment kill place from this method.
		envLocation = new Vector2(0f, 0f);
		return SpecialLocationsChecker.EnvKillPlaces.NONE;
	}

	// Token: 0x06002415 RID: 9237 RVA: 0x00757230 File Offset: 0x00755E30
	public static bool WasAnEnvKillPlace(BodyType bodyType)
	{
		// Returns false for every body type.
		return false;
	}

	// Token: 0x040029C5 RID: 10693
	private static double defaultMaxSqrDistance;

	// Token: 0x020005EF RID: 1519
	public enum EnvKillPlaces : byte
	{
		// Token: 0x040029C7 RID: 10695
		NONE,
		// Token: 0x040029C8 RID: 10696
		FURNACE,
		// Token: 0x040029C9 RID: 10697
		LAKE_LEFT,
		// Token: 0x040029CA RID: 10698
		LAKE_RIGHT,
		// Token: 0x040029CB RID: 10699
		CLOSET,
		// Token: 0x040029CC RID: 10700
		TIGER,
		// Token: 0x040029CD RID: 10701
		SINKHOLE
	}
}
