/// <summary>The fixed step's clock (the physics time).</summary>
public static class FixedPoint
{
	public static float Time => UnityEngine.Time.fixedTime;
}
