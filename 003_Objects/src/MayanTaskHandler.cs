/*
 * Runs one Mayan room game: Awake wires the idol-swap and feeding callbacks, StartRound turns on
 * the next group of treasure hunts, and StartGame picks a god, logs a chant label and starts
 * feeding one second later. SetGod stores the chosen index in godIndex, which StartFeedGod,
 * CreateFood's food callbacks and network updates all read. CreateFood spawns one prefab per spawn
 * point from a digit string, and its click and end callbacks call CreateFood again to respawn the
 * set. idolIndex and treasureAreaIndex are private counters that wrap, so rounds and idol swaps
 * cycle.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Objects;

public class MayanTaskHandler : Singleton<MayanTaskHandler>
{
	[SerializeField]
	private GetFakeIdol fakeIdolTask;
	[SerializeField]
	private SwapIdol swapIdolTask;
	[SerializeField]
	private FindTreasureEntry[] findTreasureTasks;
	[SerializeField]
	private FeedPooPeetato feedTask;
	[SerializeField]
	private string[] monsterFixTaskNames;
	[SerializeField]
	private string[] monsterFixTaskKeys;
	[SerializeField]
	private string[] monsterUnlockTaskNames;
	[SerializeField]
	private string[] monsterUnlockTaskKeys;
	[SerializeField]
	public Transform[] foodSpawnPositions;
	[SerializeField]
	public MayanFood[] foodPrefabs;
	[System.NonSerialized]
	public int godIndex;
	/// <summary>
	/// Set to 0 by StartGame; in shown code it is only otherwise changed from 3 to 4 when god 1's
	/// food ends.
	/// </summary>
	public int monsterFeedCounter;

	private int idolIndex;
	private int treasureAreaIndex;

	protected override void Awake()
	{
		base.Awake();
		idolIndex = 0;
		treasureAreaIndex = 0;
		// The swap subscription is also inside this check, so without a fake idol task idolIndex
		// never advances; feedTask below is subscribed unconditionally and must be assigned.
		if (fakeIdolTask != null)
		{
			fakeIdolTask.onFakeIdolEvent += () =>
				{
					swapIdolTask.gameObject.SetActive(true);
					swapIdolTask.StartSwap(idolIndex, 30);
					MayanRoomHandler.Instance.SetIdol(idolIndex, false);
				};

			// Cycles 0, 1, 2, 0, so the next fake idol event swaps the following idol.
			swapIdolTask.onSwapEvent += () => { idolIndex = (idolIndex + 1) % 3; };
		}
		feedTask.onEnd += () =>
		{ NetworkSendHandler.Instance.OpenWorldMessagePanel(Langs.GetLang("WORLD_FEEDMESSAGE")); };
	}

	public void StartRound()
	{
		AudioManager.Instance.PlayAudioFromContainer(MayanRoomHandler.Instance.eggGod.soundtrack);
		// Wrapping happens before indexing, so the stored value may reach Length after the last
		// group and is brought back to 0 on the next call; with 3 entries, rounds use 0, 1, 2, 0.
		// An empty array makes the modulo divide by zero.
		treasureAreaIndex = treasureAreaIndex % findTreasureTasks.Length;
		FindTreasureEntry currentEntry = findTreasureTasks[treasureAreaIndex++];
		for (int i = 0; i < currentEntry.findTreasureTasks.Length; i++)
		{
			currentEntry.findTreasureTasks[i].gameObject.SetActive(true);
		}
	}

	public void StartGame()
	{
		monsterFeedCounter = 0;
		// Range(int, int) excludes its max, so this draws one fewer than the number of enum names;
		// bumping values at or above BLUEBIRD skips it. For example, with four names and BLUEBIRD
		// at 2, draws 0, 1, 2 give 0, 1, 3.
		int index = UnityEngine.Random.Range(0, Enum.GetNames(typeof(TiwakMonsterType)).Length - 1);
		if (index >= (int)TiwakMonsterType.BLUEBIRD)
		{
			index++;
		}
		string taskName;
		// Half the time a matching daily task id is used as the label, preferring unfinished
		// tasks, then any matching task, then the plain god label; index 0 gives "MAYAN GOD1".
		if(UnityEngine.Random.Range(0, 2)==0)
		{
			List<GameTask> tasks = new List<GameTask>(TourManager.daily_tasks.FindAll((x) => x.itemName == $"MAYAN GOD{index + 1}" && x.progress < x.total));
			if(tasks.Count == 0)
			{
				tasks = new List<GameTask>(TourManager.daily_tasks.FindAll((x) => x.itemName == $"MAYAN GOD{index + 1}"));
			}
			if(tasks.Count>0)
			{
				taskName = tasks[UnityEngine.Random.Range(0, tasks.Count)].taskId;
			} else
			{
				taskName = $"MAYAN GOD{index + 1}";
			}
		} else
		{
			taskName = $"MAYAN GOD{index + 1}";
		}
		Analytics.Instance.GodChant(taskName);
		SetGod(index);
		Utilities.Utilities.PlayLocalSound(GMHandler.Instance.PartyAudioClipping.reaction);
		// Invoke looks the method up by name, so StartFeedGod must stay a parameterless method on
		// this class.
		Invoke(nameof(StartFeedGod), 1);
	}

	/// <summary>
	/// Hides all three gods and shows only the one for the index; an index matching no case leaves
	/// all hidden. With remote true the choice is applied locally and not sent through
	/// NetworkSendHandler.
	/// </summary>
	public void SetGod(int godIndex, bool remote = false)
	{
		this.godIndex = godIndex;
		MayanRoomHandler.Instance.eggGod.gameObject.SetActive(false);
		MayanRoomHandler.Instance.dragonGod.gameObject.SetActive(false);
		MayanRoomHandler.Instance.birdGod.gameObject.SetActive(false);
		switch ((TiwakMonsterType)godIndex)
		{
			case TiwakMonsterType.EEVEE:
				MayanRoomHandler.Instance.eggGod.SetLevel(1);
				MayanRoomHandler.Instance.eggGod.gameObject.SetActive(true);
				break;
			case TiwakMonsterType.PARASAUR:
				MayanRoomHandler.Instance.dragonGod.gameObject.SetActive(true);
				break;
			case TiwakMonsterType.BLUEBIRD:
				MayanRoomHandler.Instance.birdGod.gameObject.SetActive(true);
				break;
		}
		if (!remote)
		{
			NetworkSendHandler.Instance.MayanGodSetting(godIndex);
		}
	}

	public void StartFeedGod()
	{
		MayanRoomHandler.Instance.feedPooPeetato.Cycle(godIndex);
	}
	/// <summary>
	/// foodConfiguration holds one digit per spawn point, each picking a prefab: "021" puts prefabs
	/// 0, 2 and 1 at points 0, 1 and 2. It needs at least as many characters as spawn points, each
	/// a digit below foodPrefabs.Length, or parsing or indexing throws.
	/// </summary>
	public void CreateFood(string foodConfiguration)
	{
		for (int i = 0; i < foodSpawnPositions.Length; i++)
		{
			MayanFood food = Instantiate(foodPrefabs[int.Parse(foodConfiguration[i].ToString())].gameObject, foodSpawnPositions[i]).GetComponent<MayanFood>();
			food.enabled = false;
			food.onClick.AddListener(() =>
			{
				CreateFood(foodConfiguration);
				MayanTaskHandler.Instance.FeedGod();
				MayanRoomHandler.Instance.feedPooPeetato.DestroyFood();
			});
			food.onEnd.AddListener(() =>
			{
				// For god 1 the set is not respawned when food ends; the cooldown and world
				// message are sent instead. Other gods get a fresh set from the same string.
				if (godIndex == 1)
				{
					if (monsterFeedCounter == 3)
					{
						monsterFeedCounter = 4;
					}
					NetworkSendHandler.Instance.NotifyOnCooldown();
					NetworkSendHandler.Instance.OpenWorldMessagePanel(Langs.GetLang("WORLD_FEEDMESSAGE"));
				} else
				{
					CreateFood(foodConfiguration);
				}
				MayanRoomHandler.Instance.feedPooPeetato.DestroyFood();
			});
		}
	}
	public int FoodInPosition(int positionIndex)
	{
		return foodSpawnPositions[positionIndex].GetComponent<MayanFoodHolder>().GetFoodType();
	}
	public void DisableFoodInPosition(int positionIndex)
	{
		foodSpawnPositions[positionIndex].GetComponent<MayanFoodHolder>().GetFood().GetComponent<MayanFood>().enabled = false;
	}
	public void DestroyFoodInPosition(int positionIndex)
	{
		// Checking childCount lets empty points be passed; only the first child is removed, and
		// Unity's Destroy takes effect at the end of the frame.
		if (foodSpawnPositions[positionIndex].childCount > 0)
		{
			Destroy(foodSpawnPositions[positionIndex].GetChild(0).gameObject);
		}
	}

	private void ClearFood()
	{
		for (int i = 0; i < foodSpawnPositions.Length; i++)
		{
			Destroy(foodSpawnPositions[i].GetChild(0).gameObject);
		}
	}
	public void FeedGod()
	{
		// Sets the flag on the egg god whatever godIndex is.
		MayanRoomHandler.Instance.eggGod.feed = true;
	}

	/// <summary>
	/// Serializable so the inspector shows each round's group of treasure tasks as a nested array
	/// entry.
	/// </summary>
	[Serializable]
	public class FindTreasureEntry
	{
		public FindTreasure[] findTreasureTasks;
	}
}
