/*
 * Runs a level's enemy waves. Init resets the wave index and starts the first wave, and each wave
 * starts one spawning coroutine per configured thread plus a polling coroutine that runs once a
 * second. The thread coroutines instantiate AI prefabs at screen-edge points on the level's active
 * rails and record each agent in activeAIs, while the poller prunes that list. A wave is finished
 * only when every thread handle and the poller handle are null and no live AI remains.
 * OnAIDisappeared is called for each AI and once by the ending poller; it then starts the next
 * wave, or invokes onWaveFinished after the last one.
 */
using System.Collections;
using System.Collections.Generic;
using MelvoNo;
using MelvoNo.Rails;
using UnityEngine;

namespace InvasionOfMutantDucks_IO
{
	public partial class InvasionOfMutantDucks_IO_WavesSystem : MonoBehaviour, IRailsHolder
	{
		[SerializeField] private RectOffset			spawnMargin;
		/// <summary>
		/// Rails read by GetPosition and returned by GetRails; these are separate from the level's
		/// active rails used for spawning.
		/// </summary>
		[SerializeField] private Rails				rails;

		private InvasionOfMutantDucks_IO_Level				level;
		private InvasionOfMutantDucks_IO_GameBalancing		gameConfig;
		private InvasionOfMutantDucks_IO_LevelBalancing		balancing;
		/// <summary>
		/// Stays at -1 until the NextWave call in Init moves it to 0; it indexes balancing.Waves.
		/// </summary>
		private int											currentWaveIndex;
		
		/// <summary>
		/// Non-null while the wave's poller runs; OnAIDisappeared only advances waves once it is
		/// null.
		/// </summary>
		private Coroutine		waveCoroutine;
		/// <summary>
		/// Keyed by thread index 0..n-1, so the index loops below can read it like an array; an
		/// entry becomes null when its thread ends or is stopped.
		/// </summary>
		Dictionary<int, Coroutine>		waveThreadCoroutines;
		/// <summary>
		/// Agents spawned by this system; destroyed agents can stay as null entries until they are
		/// pruned.
		/// </summary>
		private List<InvasionOfMutantDucks_IO_AgentAI>		activeAIs;

		private System.Action		onWaveFinished;
		private System.Action<InvasionOfMutantDucks_IO_AgentBase>		onAIKilled;

		/// <summary>
		/// Only valid after Init, because currentWaveIndex is -1 before that.
		/// </summary>
		private InvasionOfMutantDucks_IO_LevelBalancing.Wave	CurrentWave
		{ 
			get 
			{
				return this.balancing.Waves[this.currentWaveIndex];
			}
		}

		public void	Init(InvasionOfMutantDucks_IO_Level _level, InvasionOfMutantDucks_IO_GameBalancing _gameConfig, InvasionOfMutantDucks_IO_LevelBalancing _balancing, System.Action _onWaveFinished, System.Action<InvasionOfMutantDucks_IO_AgentBase> _onAIKilled)
		{
			this.level = _level;
			this.gameConfig = _gameConfig;
			this.balancing = _balancing;
			// Starts at -1 so that the increment in NextWave selects wave 0.
			this.currentWaveIndex = -1;
			this.waveThreadCoroutines = new Dictionary<int, Coroutine>();
			this.activeAIs = new List<InvasionOfMutantDucks_IO_AgentAI>();
			this.onWaveFinished = _onWaveFinished;
			this.onAIKilled = _onAIKilled;

			this.NextWave();
		}

		private void	NextWave()
		{
			this.currentWaveIndex++;
			int				currentIndex = this.currentWaveIndex;
			InvasionOfMutantDucks_IO_LevelBalancing.Wave	wave = this.balancing.Waves[currentIndex];
			this.waveThreadCoroutines.Clear();

			for (int i = 0; i < wave.Threads.Length; i++)
			{
				InvasionOfMutantDucks_IO_LevelBalancing.Wave.WaveThread threadConfig = wave.Threads[i];
				float levelMultiplier = this.level.Data.LevelMultiplier;
				// Scales each spawn weight by the level multiplier and floors it, writing the
				// result back into EnemiesProbabilities. For example, weight 10 at 1.5 becomes 15,
				// and weight 3 at 0.5 becomes 1. EnemyTypes and EnemiesProbabilities are walked as
				// parallel arrays.
				if (levelMultiplier != 1)
				{
					for (int j = 0; j < threadConfig.EnemyTypes.Length; j++)
					{
						int baseProbability = threadConfig.EnemiesProbabilities[j];
						threadConfig.EnemiesProbabilities[j] = Mathf.FloorToInt(baseProbability * levelMultiplier);
					}
				}

				// Each thread coroutine first yields on its start delay, so StartCoroutine returns
				// at once and the dictionary holds a non-null handle before the poller's first
				// check.
				Coroutine	waveThreadCoroutine = this.StartCoroutine(this.C_SpawnWaveThread(i, threadConfig));
				this.waveThreadCoroutines.Add(i, waveThreadCoroutine);
			}

			// The poller's first check runs inside this StartCoroutine call, before waveCoroutine
			// holds its handle. It sees the thread handles stored above and therefore yields
			// instead of ending.
			this.waveCoroutine = this.StartCoroutine(this.C_SpawnWave(wave));
		}

		public void	StopWave()
		{
			// Stopping spawning first also nulls the stored handles; StopAllCoroutines then ends
			// anything else started on this component.
			this.StopSpawningWave();
			this.StopAllCoroutines();
		}

		/// <summary>
		/// Wave advance is only checked here. A null _AI still runs the check; it only skips
		/// removal from the list. The finished check runs after _AI is removed from activeAIs.
		/// </summary>
		public void	OnAIDisappeared(InvasionOfMutantDucks_IO_AgentBase _AI)
		{
			if (_AI != null)
			{
				// Removes only the first agent with a matching Id.
				for (int i = 0; i < this.activeAIs.Count; i++) 
				{
					if (this.activeAIs[i].Id == _AI.Id)
					{
						this.activeAIs.RemoveAt(i);
						break;
					}
				}
			}

			// check if the current wave is done spawning AIs
			if (this.waveCoroutine == null)
			{
				// check if all AI has been killed or have got to destination
				// if the wave is finished, we go to following wave
				if (this.IsWaveFinished())
				{
					// With 3 waves, indexes 0 and 1 advance to the next wave; at index 2 the level
					// callback fires instead.
					if (this.currentWaveIndex < this.balancing.Waves.Length - 1)
					{
						this.NextWave();
					}
					else
					{
						this.onWaveFinished();
					}
				}
			}
		}

		private void 	CleanActiveAIs()
		{
			// Spawning counts as complete only when every thread handle and the poller handle are
			// null.
			bool	waveFinished = true;

			for (int i = 0; i < this.waveThreadCoroutines.Count; ++i)
			{
				if (this.waveThreadCoroutines[i] != null)
				{
					waveFinished = false;
					break;
				}
			}

			if (this.waveCoroutine != null)
			{
				waveFinished = false;
			}

			// Walks backwards so that RemoveAt does not shift entries not yet visited.
			for (int i = this.activeAIs.Count - 1; i >= 0; --i)
			{
				// When spawning is complete, each remaining agent is recorded as destroyed and
				// reported through onAIKilled; the continue leaves it in the list.
				if (waveFinished)
				{
					if (this.level != null)
					{
						if (this.level.Data != null)
						{
							this.level.Data.AddDestroyedEnemy(this.activeAIs[i].Id, true);
						}
						else
						{
							Debug.LogWarning("!!! this.level.Data == null");
						}
					}
					else
					{
						Debug.LogWarning("!!! this.level == null");
					}

					this.onAIKilled(this.activeAIs[i]);
					continue;
				}

				// Unity's null comparison catches destroyed agents, which are pruned here.
				if (this.activeAIs[i] == null)
				{
					this.activeAIs.RemoveAt(i);
				}
			}
		}

		private void 	StopSpawningWave()
		{
			// Uses an index loop rather than foreach because entries are set to null during the
			// loop.
			for (int i = 0; i < this.waveThreadCoroutines.Count; i++)
			{
				if (this.waveThreadCoroutines[i] != null)
				{
					this.StopCoroutine(this.waveThreadCoroutines[i]);
					this.waveThreadCoroutines[i] = null;
				}
			}
			if (this.waveCoroutine != null)
			{
				this.StopCoroutine(this.waveCoroutine);
				this.waveCoroutine = null;
			}
		}

		private IEnumerator C_SpawnWave(InvasionOfMutantDucks_IO_LevelBalancing.Wave _wave)
		{
			// this loop goal is to destroy a lot of AI after they can attack the player
			while (true)
			{
				// IsWaveFinished returns false whenever waveCoroutine is non-null, so the poller
				// hides its own handle during the check and restores it afterwards.
				Coroutine	ownCoroutine = this.waveCoroutine;
				this.waveCoroutine = null;
				bool		finished = this.IsWaveFinished();
				this.waveCoroutine = ownCoroutine;
				if (finished)
				{
					break;
				}

				// Agents are pruned once per second until the wave is finished.
				yield return new WaitForSeconds(1.0f);

				this.CleanActiveAIs();
			}

			// Cleared before the call so that OnAIDisappeared passes its poller check.
			this.waveCoroutine = null;
			// The last AI reported itself while this poll still ran, so the advance is checked here.
			this.OnAIDisappeared(null);
		}

		private IEnumerator C_SpawnWaveThread(int _coroutineIndex, InvasionOfMutantDucks_IO_LevelBalancing.Wave.WaveThread _waveThread)
		{
			yield return new WaitForSeconds(_waveThread.StartDelay);
			
			// Each pass spawns one agent per active rail holder and pauses after each spawn. For
			// example, SpawnCount 3 with 2 active rails gives 6 spawns and 6 waits of
			// SpawnFrequency.
			for (int i = 0; i < _waveThread.SpawnCount; i++)
			{				
				for (int j = 0; j < this.level.ActiveRails.Length; j++)
				{
					EEnemyIncomingDirection 	rndDir;
					EEnemyType	rndEnemyType;
					
					// The result of MathC.ProbabilityChoice is used as an index into EnemyTypes,
					// matching the order of the weights.
					int rndIndex = MathC.ProbabilityChoice(_waveThread.EnemiesProbabilities);

					rndEnemyType =_waveThread.EnemyTypes[rndIndex];
					// Random.Range with int arguments excludes the upper bound, so the direction
					// is the enum value at position 0..count-1.
					rndDir = (EEnemyIncomingDirection)Random.Range(0, System.Enum.GetValues(typeof(EEnemyIncomingDirection)).Length);
					
					Rail 						rail;
					// With several rails, one is picked uniformly at random.
					if (this.level.ActiveRails[j].GetRails().Count() == 1)
					{
						rail = this.level.ActiveRails[j].GetRails()[0];
					}
					else
					{
						rail = this.level.ActiveRails[j].GetRails()[Random.Range(0, this.level.ActiveRails[j].GetRails().Count())];
					}
					Vector3		spawnedLocation = this.DefineSpawnPosition(rndDir, rail);

					this.SpawnAI(rndEnemyType, spawnedLocation, rail);
					yield return new WaitForSeconds(_waveThread.SpawnFrequency);
				}
			}

			// Marks this thread as done. This line is skipped when the coroutine is stopped, which
			// is why StopSpawningWave nulls the entry itself.
			this.waveThreadCoroutines[_coroutineIndex] = null;
		}

		private void 	SpawnAI(EEnemyType _enemyType, Vector3 _spawnPos, Rail _assignedRail)
		{
			// This random prefab index is used only by the default case.
			int rndIndex = Random.Range(0, this.balancing.WaveAIPrefabs.Length);

			GameObject currentPrefab;
			// Each named enemy type maps to a fixed slot 0..13 of WaveAIPrefabs, so the prefab
			// array must follow this order.
			switch (_enemyType)
			{
				case EEnemyType.Regular:
					currentPrefab = this.balancing.WaveAIPrefabs[0];
					break;
				case EEnemyType.Fast:
					currentPrefab = this.balancing.WaveAIPrefabs[1];
					break;
				case EEnemyType.Big:
					currentPrefab = this.balancing.WaveAIPrefabs[2];
					break;
				case EEnemyType.Mini:
					currentPrefab = this.balancing.WaveAIPrefabs[3];
					break;
				case EEnemyType.SquareMimic:
					currentPrefab = this.balancing.WaveAIPrefabs[4];
					break;
				case EEnemyType.CircleMimic:
					currentPrefab = this.balancing.WaveAIPrefabs[5];
					break;
				case EEnemyType.TriangleMimic:
					currentPrefab = this.balancing.WaveAIPrefabs[6];
					break;
				case EEnemyType.DiamondMimic:
					currentPrefab = this.balancing.WaveAIPrefabs[7];
					break;
				case EEnemyType.TruckMimic:
					currentPrefab = this.balancing.WaveAIPrefabs[8];
					break;
				case EEnemyType.SquareSandwich:
					currentPrefab = this.balancing.WaveAIPrefabs[9];
					break;
				case EEnemyType.CircleSandwich:
					currentPrefab = this.balancing.WaveAIPrefabs[10];
					break;
				case EEnemyType.TriangleSandwich:
					currentPrefab = this.balancing.WaveAIPrefabs[11];
					break;
				case EEnemyType.DiamondSandwich:
					currentPrefab = this.balancing.WaveAIPrefabs[12];
					break;
				case EEnemyType.DuckMom:
					currentPrefab = this.balancing.WaveAIPrefabs[13];
					break;
				default:
					currentPrefab = this.balancing.WaveAIPrefabs[rndIndex];
					break;
			}

			GameObject	aiGO = Instantiate(currentPrefab, _spawnPos, Quaternion.identity);
			aiGO.SetActive(false);

			InvasionOfMutantDucks_IO_AgentAI	ai = aiGO.GetComponent<InvasionOfMutantDucks_IO_AgentAI>();

			// An instance without the agent component is not tracked, so it never holds a wave
			// open.
			if (ai != null)
			{
				this.activeAIs.Add(ai);
				ai.Init(_assignedRail, true);
			}
			else
			{
				Debug.LogWarning("ai is null");
			}
		}

		private Vector3	DefineSpawnPosition(EEnemyIncomingDirection _dir, Rail _rail)
		{
			// An unlisted direction leaves this zero vector, which is the screen's bottom-left
			// corner at zero depth.
			Vector3		pos = new Vector3();
			
			switch (_dir)
			{
				case EEnemyIncomingDirection.TopLeft:
					// Screen points are fractions of the screen size; on a 1920x1080 screen,
					// TopLeft is (288, 918). The z value is the camera's depth distance to the
					// rail's first point, which ScreenToWorldPoint uses as the distance from the
					// camera.
					pos = new Vector3(
						Screen.width * 0.15f,
						Screen.height * 0.85f,
						Mathf.Abs(Camera.main.transform.position.z - _rail.Positions[0].transform.localPosition.z));
					break;
				case EEnemyIncomingDirection.TopCenter:
					pos = new Vector3
					(
						Screen.width * 0.5f,
						Screen.height * 0.85f,
						Mathf.Abs(Camera.main.transform.position.z - _rail.Positions[0].transform.localPosition.z)
					);
					break;
				case EEnemyIncomingDirection.TopRight:
					pos = new Vector3
					(
						Screen.width * 0.85f,
						Screen.height * 0.85f,
						Mathf.Abs(Camera.main.transform.position.z - _rail.Positions[0].transform.localPosition.z)
					);
					break;
				case EEnemyIncomingDirection.RightUp:
					pos = new Vector3(
						Screen.width * 0.95f,
						Screen.height * 0.65f,
						Mathf.Abs(Camera.main.transform.position.z - _rail.Positions[0].transform.localPosition.z));
					break;
				case EEnemyIncomingDirection.RightDown:
					pos = new Vector3(
						Screen.width * 0.95f,
						Screen.height * 0.35f,
						Mathf.Abs(Camera.main.transform.position.z - _rail.Positions[0].transform.localPosition.z));
					break;
				case EEnemyIncomingDirection.BottomRight:
					pos = new Vector3
					(
						Screen.width * 0.85f,
						Screen.height * 0.15f,
						Mathf.Abs(Camera.main.transform.position.z - _rail.Positions[0].transform.localPosition.z)
					);
					break;
				case EEnemyIncomingDirection.BottomCenter:
					pos = new Vector3(
						Screen.width * 0.5f,
						Screen.height * 0.15f,
						Mathf.Abs(Camera.main.transform.position.z - _rail.Positions[0].transform.localPosition.z));
					break;
				case EEnemyIncomingDirection.BottomLeft:
					pos = new Vector3(
						Screen.width * 0.15f,
						Screen.height * 0.15f,
						Mathf.Abs(Camera.main.transform.position.z - _rail.Positions[0].transform.localPosition.z));
					break;
				case EEnemyIncomingDirection.LeftDown:
					pos = new Vector3(
						Screen.width * 0.05f,
						Screen.height * 0.35f,
						Mathf.Abs(Camera.main.transform.position.z - _rail.Positions[0].transform.localPosition.z));
					break;
				case EEnemyIncomingDirection.LeftUp:
					pos = new Vector3(
						Screen.width * 0.05f,
						Screen.height * 0.65f,
						Mathf.Abs(Camera.main.transform.position.z - _rail.Positions[0].transform.localPosition.z));
					break;
				
			}
			Vector3		worldPos = Camera.main.ScreenToWorldPoint(pos);
			return worldPos;
		}

		public Vector3	GetPosition(int _railIndex, float _progress)
		{
			// The index is checked against this component's serialized rails, not the level's
			// active rails.
			if (_railIndex < 0 || _railIndex >= this.rails.Count())
			{
				Debug.LogWarning("The index is not associated to an existing rail");
				return Vector3.zero;
			}

			Rail	rail = this.rails[_railIndex];
			// EvaluateRailIndex gives a fractional point index. Its floor picks the segment start,
			// and EvaluateProgress gives the blend within that segment; for example, 2.4 blends
			// points 2 and 3.
			float	railIndex = rail.EvaluateRailIndex(_progress);
			float	currentProgress = rail.EvaluateProgress(railIndex);
			int		startIndex = Mathf.FloorToInt(railIndex);
			int		endIndex = Mathf.FloorToInt(railIndex + 1);

			// When the floored progress at the last point does not exceed the floored MaxProgress,
			// the rail's end point is returned.
			if (Mathf.FloorToInt(rail.Progress(rail.Positions[rail.Positions.Length - 1].transform.position))
			    <= Mathf.FloorToInt(rail.MaxProgress()))
			{
				return rail.Positions[rail.Positions.Length - 1].transform.position;
			}

			// At or past the last point there is no next point to blend toward, so the start point
			// is used.
			if (startIndex == rail.Positions.Length - 1
			    || endIndex >= rail.Positions.Length)
			{
				return rail.Positions[startIndex].transform.position;
			}

			Vector3 rail0Position = rail.Positions[startIndex].transform.position;
			Vector3 rail1Position = rail.Positions[endIndex].transform.position;
			Vector3 position = Vector3.Lerp(rail0Position, rail1Position, currentProgress);
			return position;
		}

		public List<InvasionOfMutantDucks_IO_AgentAI>	GetWaveAIs()
		{
			// Returns the live list, so callers see later spawns and removals, and their own
			// changes affect wave completion.
			return this.activeAIs;
		}

		private bool	IsWaveFinished()
		{
			for (int i = 0; i < this.waveThreadCoroutines.Count; i++)
			{
				if (this.waveThreadCoroutines[i] != null)
				{
					return false;
				}
			}

			if (this.waveCoroutine != null)
			{
				return false;
			}

			foreach (InvasionOfMutantDucks_IO_AgentAI AI in this.activeAIs)
			{
				if (AI != null)
				{
					return false;
				}
			}

			return true;
		}

		public bool	AreWavesFinished()
		{
			// Uses the level's destroyed and remaining counters rather than the coroutine state.
			if (this.level.Data.DestroyedEnemiesGlo >= this.level.Data.RemainingEnemies)
			{
				return true;
			}
			return false;
		}


		public Rails	GetRails()
		{
			return this.rails;
		}

		public MonoBehaviour	GetScript()
		{
			return this;
		}
	}
}
