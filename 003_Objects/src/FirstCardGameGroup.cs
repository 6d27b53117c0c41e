/// <summary>
/// Five card groups, int-backed and numbered 0 to 4 in declaration order.
/// </summary>
public enum FirstCardGameGroup
{
	HEARTS,
	CLUB,
	SPADE,
	DIAMOND,
	TRIANGLE
}
