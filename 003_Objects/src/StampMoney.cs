using System;
using System.Collections.Generic;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Banknote panel: each stamp index pairs with an entry in stamps, levers and stampPushed.
/// </summary>
public class StampMoney : TaskPanel
{
	[SerializeField]
	private Sprite[] moneyFaces;

	[SerializeField]
	private Sprite[] stampSprites;

	[SerializeField]
	private Sprite[] leverSprites;

	[SerializeField]
	private Image[] stamps;

	[SerializeField]
	private Image[] levers;

	[SerializeField]
	private GameObject moneyPrefab;

	[SerializeField]
	private Transform moneyContainer;

	[SerializeField]
	private SfxGroup sfx;

	[SerializeField]
	private GamepadTaskHelper gamepadTaskHelper;

	private bool[] stampPushed;

	/// <summary>
	/// Parallel to stampPushed; holds when each pushed stamp lapses.
	/// </summary>
	private float[] pushExpire;

	private List<MoneyHandler> allMoney;

	private float moneyDelta;

	private int stampedCount;

	[NonSerialized]
	public bool finished;

	protected override void OnEnable()
	{
	}

	private void Update()
	{
	}

	private void UpdateStamps()
	{
	}

	private void CreateRandomMoney()
	{
	}

	public void PlayDingSFX()
	{
	}

	public void UseStamp(int stampIndex)
	{
	}

	public void DelayAndClose(float delay = 0)
	{
	}
}
