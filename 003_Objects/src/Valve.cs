/*
 * Holds one valve's state: dir indexes directions, and the lever is drawn at dir × 45 degrees.
 * Turns step dir forward, with a 1.5-second cooldown that UpdateAngle restarts, including when
 * Reset calls it.
 */
using System;
using UnityEngine;

[Serializable]
public class Valve
{
	public void Reset(bool valid)
	{
		this.dir = this.validDir;
		if (!valid)
		{
			// An invalid reset keeps drawing until the direction differs from validDir, so
			// directions needs at least two entries.
			int direction = UnityEngine.Random.Range(0, this.directions.Length);
			while (direction == this.validDir)
			{
				direction = global::UnityEngine.Random.Range(0, this.directions.Length);
			}
			this.dir = direction;
		}
		this.UpdateAngle();
	}

	public GameObject lever;

	public bool[] directions;

	public int validDir;

	[NonSerialized]
	public int dir;
	private float lastTurn;

	public void UpdateAngle()
	{
		this.lastTurn = Mathf.Abs(Time.time);
		if (this.lever)
		{
			this.lever.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, (float)this.dir * 45f));
		}
	}

	public bool TryTurnValve()
	{
		if (Time.time > this.lastTurn + 1.5f)
		{
			// Wraps around: with four directions, dir 3 becomes 0 and the lever returns to 0
			// degrees.
			this.dir = (this.dir + 1) % this.directions.Length;
			this.UpdateAngle();
			return true;
		}
		return false;
	}
}
