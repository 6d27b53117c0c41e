/// <summary>How the ghost candles move while they change: still, or swinging.</summary>
public enum E_GhostCandleAnimationPattern
{
	None,
	Swing
}
