/*
 * Serializable pair of long bounds, startDate and endDate; both are 0 by default.
 */
using System;

[Serializable]
public partial struct GachaDateRange
{
	public long startDate;

	public long endDate;
}
