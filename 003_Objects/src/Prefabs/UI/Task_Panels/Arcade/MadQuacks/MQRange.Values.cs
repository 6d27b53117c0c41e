namespace Prefabs.UI.Task_Panels.Arcade.MadQuacks;

public partial struct MQRange
{
	public int minValue => min;

	public int maxValue => max;

	/// <summary>A random int from min (included) to max (excluded).</summary>
	public int getRandInt() => UnityEngine.Random.Range(min, max);
}
