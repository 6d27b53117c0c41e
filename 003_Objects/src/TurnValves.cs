/*
 * Runs a valve panel. On enable every valve is set to a wrong direction, and then three distinct
 * random valves are set to their valid one. The task clears once every valve points its valid way,
 * checked on each physics step and after each accepted turn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prefabs.UI.Task_Panels.Common;

public class TurnValves : TaskPanel
{
    [SerializeField]
	private Valve[] valves;
    [SerializeField]
    private SfxGroup sfx;

	protected override void OnEnable()
	{
		for (int i = 0; i < this.valves.Length; i++)
		{
			this.valves[i].Reset(false);
		}
		List<int> correctValves = new List<int>();
		// Needs at least three valves, since the loop ends only after three distinct indices have
		// been found.
		while (correctValves.Count < 3)
		{
			int index = UnityEngine.Random.Range(0, this.valves.Length);
			if (!correctValves.Contains(index))
			{
				this.valves[index].Reset(true);
				correctValves.Add(index);
			}
		}
	}

	private void FixedUpdate()
	{
		this.CheckWin();
	}

	public void TurnValve(int valveIndex)
	{
		if (this.valves[valveIndex].TryTurnValve())
		{
			this.CheckWin();
			this.sfx.PlaySfx();
			EventCenter center = EventCenter.getInstance();
			int dir = this.valves[valveIndex].dir;
			int validDir = this.valves[valveIndex].validDir;
			bool isResolved = dir == validDir;
			center.send(new TasksValveMoveEvent(dir, validDir, valveIndex, isResolved));
		}
	}

	private void CheckWin()
	{
		bool allMatch = true;
		int i = 0;
		while (i < this.valves.Length)
		{
			if (this.valves[i].dir != this.valves[i].validDir)
			{
				allMatch = false;
				break;
			}
			i++;
		}
		if (allMatch)
		{
			base.RunProgressionSequence(SequenceItemTag.TaskClear, null);
		}
	}
}
