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
		// Every valve is first scrambled, then three distinct valves are set correct; fewer than
		// three valves makes the loop below never end.
		for (int i = 0; i < this.valves.Length; i++)
		{
			this.valves[i].Reset(false);
		}
		List<int> list = new List<int>();
		while (list.Count < 3)
		{
			int num = UnityEngine.Random.Range(0, this.valves.Length);
			if (!list.Contains(num))
			{
				this.valves[num].Reset(true);
				list.Add(num);
			}
		}
	}

	private void FixedUpdate()
	{
		// The win is checked on every fixed step, so the sequence is requested each tick while all
		// valves match.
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
			int num = valveIndex;
			bool isResolved = dir == validDir;
			center.send(new TasksValveMoveEvent(dir, validDir, num, isResolved));
		}
	}

	private void CheckWin()
	{
		bool flag = true;
		int i = 0;
		while (i < this.valves.Length)
		{
			if (this.valves[i].dir != this.valves[i].validDir)
			{
				flag = false;
				break;
			}
			i++;
		}
		if (flag)
		{
			base.RunProgressionSequence(SequenceItemTag.TaskClear, null);
		}
	}
}
