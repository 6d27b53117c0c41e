namespace Prefabs.UI.Task_Panels.Arcade.MadQuacks;

/// <summary>A vehicle lane: its index, the heights a vehicle may spawn at, and the side it enters from.</summary>
public partial struct ObjectSpawnPosition
{
	public int index;

	public MQRange minMaxY;

	public bool spawnFromRight;
}
