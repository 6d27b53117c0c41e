/*
 * Runs a door-knock minigame panel where knock notes spawn at one of several door spawn points and
 * the player must knock on a door other than the side the latest note came from. Update spawns a
 * new note only after every note in knocks is complete, so the list grows by one note per round.
 * ToggleKnockState chooses which list entry KnockDoor judges. A correct knock marks that note
 * complete, while the wrong door or one knock too many calls Mistake, which resets every note and
 * signals HallwaySabotageBG. The spawn points also hold state: the hidden one marks the side of
 * the latest note.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Common;
using static PlayerData;
using static Managers.PlayerManager;
using static Prefabs.UI.Task_Panels.Common.TaskPanelRepository;
using static GamepadCursor;
using System;
using Random = UnityEngine.Random;

public partial class SecretKnock_IO : TaskPanel, IGamepadCursor, IGamepadCursorUpdate
{
    [SerializeField] GameObject knockUI;
    [SerializeField] GameObject knockPrefab;
    [SerializeField] Transform knocksParent;
    [SerializeField] Transform[] knockSpawnPositions;
    [SerializeField] AudioClip knockSound;
    [SerializeField] AudioClip knockSound2;
    [SerializeField] Image wingObj;
    [SerializeField] Sprite[] wingSprites;
    [SerializeField] GamepadCursor gamepadCursor;
    [SerializeField] RectTransform mainFrame;

    /// <summary>
    /// Note order follows the spawn side, not the spawn time: SpawnKnock appends side-0 notes and
    /// inserts notes from any other side at the front. Completed notes stay in the list until their
    /// objects are destroyed.
    /// </summary>
    [HideInInspector] public List<KnockNote> knocks = new();
    /// <summary>
    /// Index into knocks that KnockDoor reads. It starts at -1, so ToggleKnockState must set a
    /// valid index before the first knock, or the list lookup throws.
    /// </summary>
    int currentKnockZone = -1;
    [HideInInspector] public bool isMistake = false;

    [SerializeField] float spawnKnockDelay = 0.5f;
    float currentSpawnKnockDelay = 0.5f;

    float endGameDelay = 2.5f;

    /// <summary>
    /// knocksPlayed counts correct knocks since the last spawn and is compared with the number of
    /// incomplete notes. Both counters are zeroed just before each spawn.
    /// </summary>
    int knocksPlayed;
    int knocksSpawned;

    protected override void Awake()
    {
        base.Awake();
    }

    void Update()
    {
        if (taskFinished) { return; }

        currentSpawnKnockDelay -= Time.deltaTime;

        // The timer keeps counting down while notes are being played. Once it is at or below zero,
        // the next note spawns on the frame the last incomplete note completes.
        if (currentSpawnKnockDelay <= 0 && knocks.FindAll(n => n.isComplete == false).Count == 0)
        {
            knocksPlayed = 0;
            knocksSpawned = 0;

            currentSpawnKnockDelay = spawnKnockDelay;
            SpawnKnock();
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        gamepadCursor.EnableCursor(mainFrame);

        // Each opening starts with an empty note list, so note objects from an earlier run are no
        // longer tracked.
        knocks = new();

        // With touch controls the task box is 1.75 times the usual height; for example, a height
        // of 100 at scale factor 1 becomes 175.
        if(gamepadCursor.useTouchControls)
            taskIndicator.TaskBoxPlacement(GetGroup().groupName, new Vector2(300f, TASK_HEIGHT * SafeAreaUtility.ScaleFactor * 1.75f));
        else
            taskIndicator.TaskBoxPlacement(GetGroup().groupName, new Vector2(300f, TASK_HEIGHT * SafeAreaUtility.ScaleFactor));
    }

    private void OnDisable()
    {
        gamepadCursor.DisableCursor();
    }

    void SpawnKnock()
    {
        if (knocksSpawned >= 3)
            return;

        knocksSpawned++;

        // The int overload of Random.Range excludes the max, so any spawn point can be picked,
        // including the one hidden last round.
        int randomSpawn = Random.Range(0, knockSpawnPositions.Length);
        Transform knocksSpawn = knockSpawnPositions[randomSpawn];

        KnockNote knockClone = Instantiate(knockPrefab, knocksParent).GetComponent<KnockNote>();
        knockClone.gameObject.SetActive(true);
        knockClone.transform.SetPositionAndRotation(knocksSpawn.position, knocksSpawn.rotation);

        if(randomSpawn == 0)
        {
            AudioManager.PlaySFX(knockSound, 1f, 1f);

            // Destroyed notes compare equal to null under Unity's object equality, so they are
            // pruned before the new note is added.
            knocks.RemoveAll(c => c == null);
            knocks.Add(knockClone);
        }
        else
        {
            AudioManager.PlaySFX(knockSound2, 1f, 1f);

            knocks.RemoveAll(c => c == null);
            knocks.Insert(0, knockClone);
        }

        // Shows every spawn point again and hides only the chosen one. KnockDoor reads that hidden
        // point as the side of the latest note.
        foreach (Transform spawnPosition in knockSpawnPositions)
            spawnPosition.gameObject.SetActive(true);
        knockSpawnPositions[randomSpawn].gameObject.SetActive(false);
    }

    void KnockDoor(int doorSide)
    {
        // The string-based stop and start restarts KnockAnimation, so rapid knocks don't stack
        // copies of it.
        StopCoroutine("KnockAnimation");
        StartCoroutine("KnockAnimation", doorSide);

        KnockNote knock = knocks[currentKnockZone];

        bool selectedSameDoor = !knockSpawnPositions[doorSide].gameObject.activeInHierarchy;
        // A knock is wrong once the correct knocks reach the count of incomplete notes, and each
        // correct knock both raises one number and lowers the other. With 3 incomplete notes: 0>=3
        // passes, then 1>=2 passes, then 2>=1 fails on the third knock.
        bool wrongNote = knocksPlayed >= knocks.FindAll(n => n.isComplete == false).Count;

        if (selectedSameDoor || wrongNote)
        {
            Mistake();

            // Mistake has just set wind state 1, and a wrong knock on the other door overrides it
            // with state 0. This runs even when Mistake returned early.
            if (!selectedSameDoor)
                FindFirstObjectByType<HallwaySabotageBG>().ToggleWindState(0);

            // A wrong-count knock on the other door keeps its spawn point shown, so the next knock
            // there still counts as the other door.
            if(!selectedSameDoor && wrongNote)
                knockSpawnPositions[doorSide].gameObject.SetActive(true);
            return;
        }
        else
        {
            if(doorSide == 0)
                AudioManager.PlaySFX(knockSound, 1f, 1f);
            else
                AudioManager.PlaySFX(knockSound2, 1f, 1f);

            foreach (Image barObj in knock.bars)
            {
                barObj.color = Color.white;
            }

            // Marking the note complete lowers the incomplete count that both the wrongNote check
            // and Update's spawn gate read.
            knock.isComplete = true;

            knocksPlayed++;
        }
    }

    public void Mistake()
    {
        // Wait for this interaction to finish first
        if (isMistake == true) { return; }

        isMistake = true;

        FindFirstObjectByType<HallwaySabotageBG>().ToggleWindState(1);

        // Every note in the list is reset, whether or not it was complete.
        for (int i = 0; i < knocks.Count; i++)
        {
            KnockNote knock = knocks[i];

            foreach (Image barObj in knock.bars)
            {
                barObj.color = Color.white;
            }

            knock.isComplete = false;
        }

        // This also stops KnockAnimation and every other coroutine on this panel.
        StopAllCoroutines();
    }

    public void ToggleKnockState(int newState)
    {
        currentKnockZone = newState;
    }

    /// <summary>
    /// Completes the task without checking any note, then sets wind state 2, passing 1.75 as the
    /// second argument.
    /// </summary>
    public void CheckWinCondition()
    {
        base.CompleteTask();
        FindFirstObjectByType<HallwaySabotageBG>().ToggleWindState(2, 1.75f);
    }

    #region IGamepadCursor Implementation

    public void OnGamepadConnected() {}

    public void OnGamepadDisconnected(bool closingPanel)
    {
    }

    public void OnGamepadUpdate() { }

    #endregion
}
