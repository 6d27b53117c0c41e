/*
 * Serializable pair of int bounds, used as min and max for Random.Range.
 */
using System;

namespace Prefabs.UI.Task_Panels.Arcade.MadQuacks;

[Serializable]
public partial struct MQRange
{
	public int min;

	public int max;

	public MQRange(int min_, int max_)
	{
		min = min_;
		max = max_;
	}
}
