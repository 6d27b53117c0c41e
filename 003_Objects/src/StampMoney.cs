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

	/// <summary>Notes to stamp for the task.</summary>
	private const int MoneyToStamp = 5;

	/// <summary>Seconds between two notes.</summary>
	private const float MoneyInterval = 1.5f;

	/// <summary>Seconds a pushed stamp stays down (it can't be pushed again meanwhile).</summary>
	private const float StampDownTime = 0.5f;

	/// <summary>The panel opens afresh: stamps up, no notes, none stamped; the first note comes at once.</summary>
	protected override void OnEnable()
	{
		base.OnEnable();
		stampPushed = new bool[stamps.Length];
		pushExpire = new float[stamps.Length];
		if (allMoney != null)
		{
			foreach (MoneyHandler money in allMoney)
			{
				if (money != null)
					Destroy(money.gameObject);
			}
		}
		allMoney = new List<MoneyHandler>();
		stampedCount = 0;
		moneyDelta = 0f;
		finished = false;
		UpdateStamps();
	}

	/// <summary>Pushed stamps come back up once their time is over; the notes come one after another.</summary>
	private void Update()
	{
		if (finished)
			return;
		for (int i = 0; i < stampPushed.Length; i++)
		{
			if (stampPushed[i] && pushExpire[i] <= Time.time)
			{
				stampPushed[i] = false;
				UpdateStamps();
			}
		}
		allMoney.RemoveAll(money => money == null);
		moneyDelta -= Time.deltaTime;
		if (moneyDelta <= 0f)
		{
			CreateRandomMoney();
			moneyDelta = MoneyInterval;
		}
	}

	/// <summary>Each stamp and its lever show whether it is pushed (sprite 1) or up (sprite 0).</summary>
	private void UpdateStamps()
	{
		for (int i = 0; i < stamps.Length; i++)
		{
			stamps[i].sprite = stampSprites[stampPushed[i] ? 1 : 0];
			levers[i].sprite = leverSprites[stampPushed[i] ? 1 : 0];
		}
	}

	/// <summary>A new note, with a face at random, starts at the top of a column picked at random.</summary>
	private void CreateRandomMoney()
	{
		GameObject note = Instantiate(moneyPrefab, moneyContainer);
		MoneyHandler money = note.GetComponent<MoneyHandler>();
		money.parent = this;
		money.targetColumn = UnityEngine.Random.Range(0, stamps.Length);
		note.GetComponent<Image>().sprite = moneyFaces[UnityEngine.Random.Range(0, moneyFaces.Length)];
		note.transform.position = new Vector3(stamps[money.targetColumn].transform.position.x, moneyContainer.position.y, moneyContainer.position.z);
		note.SetActive(true);
		allMoney.Add(money);
	}

	/// <summary>The ding of a note stamped (clip 1).</summary>
	public void PlayDingSFX()
	{
		sfx.Play(1);
	}

	/// <summary>
	/// The lever of a stamp is pulled: the stamp goes down (a stamp already down takes no push), stamping the notes
	/// under it in its column; the last note wanted done, the task completes.
	/// </summary>
	public void UseStamp(int stampIndex)
	{
		if (finished || stampPushed[stampIndex])
			return;
		stampPushed[stampIndex] = true;
		pushExpire[stampIndex] = Time.time + StampDownTime;
		UpdateStamps();
		sfx.Play(0);
		foreach (MoneyHandler money in allMoney)
		{
			if (money == null || money.targetColumn != stampIndex || !money.inActiveRange)
				continue;
			money.Stamp();
			stampedCount++;
			PlayDingSFX();
		}
		if (stampedCount >= MoneyToStamp)
			DelayAndClose(StampDownTime);
	}

	/// <summary>The notes are all stamped: the task completes, and the panel closes after the delay.</summary>
	public void DelayAndClose(float delay = 0)
	{
		finished = true;
		_task.CompleteTask();
		CompleteAndClose(delay);
	}
}
