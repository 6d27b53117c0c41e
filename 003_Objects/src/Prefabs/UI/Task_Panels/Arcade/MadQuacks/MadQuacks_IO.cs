/*
 * Runs an arcade minigame inside a task panel, where the player must reach a win area while
 * vehicles cross the map, and acid or a side-panel timer can also end the round. Awake numbers the
 * vehicles from 1, parks them, and wires the vehicle, river, timer and acid events to this class.
 * FixedUpdate then checks for a win on every physics step and, every few steps, ticks a shared
 * sprite cycle that counts down vehicle spawns, raises OnUpdateSpriteCycle and advances the
 * environment and timers. idleVehicleIDs is the shared pool of parked vehicles: SpawnVehicle takes
 * from it and DespawnVehicle returns to it in sorted order. Every death goes through PlayerDied,
 * whose animation ends by raising OnResetGame so ResetGameLocal restores the round.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using Random = UnityEngine.Random;

namespace Prefabs.UI.Task_Panels.Arcade.MadQuacks;

public partial class MadQuacks_IO: TaskPanel
{
    /// <summary>
    /// Chooses the death sprites, sound keys and image offset used once a round ends.
    /// </summary>
    private enum PlayerDeathReason
    {
        HitByVehicle,
        FellInAcid,
        RunOutOfTime
    }

    public delegate void UpdateSpriteCycle();
    
    public delegate void ResetGame();
    
    /// <summary>
    /// Array slot i holds the vehicle whose ID is i + 1, set in Awake; ID 0 stays free so
    /// SpawnVehicle can return it to mean nothing was spawned.
    /// </summary>
    [Header("References")]
    [SerializeField] private MQVehicle[] vehicles;
    [SerializeField] private MQToxicRiver toxicRiver;
    [SerializeField] private MQSidePanel sidePanel;
    [SerializeField] private Image DeathAnimationImage;
    [SerializeField] private MQPlayerController player;
    [SerializeField] private Image gameOverScreen;
    [SerializeField] private Collider2D[] winAreas;
    
    [SerializeField] private FastSFXGroup sfx;
    [SerializeField] private AnimatedPixelTransition animatedPixelTransition;
    
    [Header("Values")]
    [SerializeField] private SerializableDictionary<PlayerDeathReason, SpriteArray> deathSprites;
    [SerializeField] private ObjectSpawnPosition[] vehicleSpawnPositions;
    [SerializeField] private MQRange vehicleTimerRange;
    [SerializeField] private EnvironmentAnimation[] EnvironmentAnimations;
    [SerializeField] private Vector2 playerSpawnPosition;

    /// <summary>
    /// Static, so it outlives any one panel; Awake sets it again, and spawn points sit half a unit
    /// inside these edges.
    /// </summary>
    public static MQRange mapEdgesX = new MQRange(-15, 15);
    public event UpdateSpriteCycle OnUpdateSpriteCycle;
    public event ResetGame OnResetGame;
    
    private Canvas parentCanvas;
    /// <summary>
    /// IDs of parked vehicles, kept in ascending order so DespawnVehicle can use BinarySearch on
    /// it.
    /// </summary>
    private List<byte> idleVehicleIDs;
    /// <summary>
    /// Counts sprite-cycle ticks, not physics steps, down to the next spawn attempt; the round
    /// reset does not set it again.
    /// </summary>
    private int vehicleSpawnTimer;
    /// <summary>
    /// A sprite-cycle tick happens once every framesBetweenSpriteSwap + 1 fixed steps.
    /// </summary>
    [SerializeField] private uint framesBetweenSpriteSwap;
    private uint currentFramesOnSprite;
    /// <summary>
    /// One step counter shared by all environment loops; each loop takes it modulo its own length.
    /// </summary>
    private uint environmentCurrentSpriteIndex;
    [SerializeField] private int achievementId;

    protected override void Awake()
    {
        base.Awake();

        mapEdgesX = new MQRange(-15, 15);

        // Takes the first Canvas found in the scene; GetCanvasScale reads its x scale.
        parentCanvas = FindObjectOfType<Canvas>();

        // Parks the death image far below the view until a death animation moves it.
        DeathAnimationImage.rectTransform.localPosition = Vector3.down * 10000;

        for (var i = 0; i < vehicles.Length; i++)
        {
            if (vehicles[i] == null)
            {
                continue;
            }
            
            vehicles[i].vehicleID = (byte)(i + 1);
            vehicles[i].OnVehicleEvent += OnVehicleEvent;

            // Every vehicle starts parked, and SpawnVehicle activates them one at a time.
            if (vehicles[i].gameObject.activeSelf)
            {
                vehicles[i].gameObject.SetActive(false);
            }
        }

        UpdateVehicleSpawnTimer();

        idleVehicleIDs = new List<byte>();
        // Added in ascending order, which the binary search in DespawnVehicle relies on.
        for (byte i = 0; i < vehicles.Length; i++)
        {
            idleVehicleIDs.Add((byte)(i + 1));
        }

        toxicRiver.OnToxicRiverEvent += OnToxicRiverEvent;

        sidePanel.OnMQTimerEvent += OnMQTimerEvent;
        player.OnFellInAcid += () => PlayerDied(PlayerDeathReason.FellInAcid, Vector2.zero);

        // Subscribed here so the event raised at the end of the death animation restores the
        // round.
        OnResetGame += ResetGameLocal;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    private void FixedUpdate()
    {
        // Nothing runs while not playing, not even the win check.
        if (isPlaying == false)
        {
            return;
        }
        
        CheckWinAreas();

        // Example: with framesBetweenSpriteSwap 3, steps one to three raise the counter from 0 to
        // 3 and the fourth resets it and ticks, so there is one tick per four steps.
        if (currentFramesOnSprite < framesBetweenSpriteSwap)
        {
            currentFramesOnSprite++;
            return;
        }

        currentFramesOnSprite = 0;

        UpdateSpriteCycleTimer();
        UpdateEnvironmentAnimations();
    }

    private void UpdateSpriteCycleTimer()
    {
        vehicleSpawnTimer--;

        // Only exactly zero triggers a spawn, after which a new count is drawn from
        // vehicleTimerRange.
        if (vehicleSpawnTimer == 0)
        {
            UpdateVehicleSpawnTimer();

            var vehicleID = SpawnVehicle();

            // With no idle vehicle the whole tick is skipped: no sprite cycle event and no timer
            // update.
            if(vehicleID == 0)
            {
                return;
            }
        }

        OnUpdateSpriteCycle();

        // Subscribers of the event above can end the round, so the play flag is read again before
        // the side-panel timers advance.
        if (isPlaying == false) return;
        
        sidePanel.UpdateTimers();
    }

    private void UpdateEnvironmentAnimations()
    {
        if (isPlaying == false) return; // Keep the environment idle after you fail the task.

        for (var index = 0; index < EnvironmentAnimations.Length; index++)
        {
            // Example: at step 7 a loop of 3 sprites shows sprite 1 and a loop of 4 shows sprite
            // 3, so loops of different lengths wrap on their own.
            var i = (int)(environmentCurrentSpriteIndex % EnvironmentAnimations[index].sprites.Length);
            EnvironmentAnimations[index].environmentPiece.sprite = EnvironmentAnimations[index].sprites[i];
        }

        environmentCurrentSpriteIndex++;
    }

    private void UpdateVehicleSpawnTimer()
    {
        vehicleSpawnTimer = vehicleTimerRange.getRandInt();
    }

    private void CheckWinAreas()
    {
        foreach (var area in winAreas)
        {
            var triggered = Physics2D.IsTouching(area, player.GetComponent<Collider2D>());
            if (triggered == false)
            {
                continue;
            }
            
            // Returns after the first touching area so the task is completed only once per step.
            sfx.Clear();
            WinAndClose();
            
            return;
        }
    }

    private byte SpawnVehicle()
    {
        // 0 is never a vehicle ID, so callers read it as nothing spawned.
        if(idleVehicleIDs.Count == 0)
        {
            return 0;
        }

        var index = 0;
        var attempts = 0;
        var foundSpot = false;

        while(foundSpot == false)
        {
            // index is the position in the idle pool, not the vehicle ID; it is kept after the
            // loop to remove that entry.
            index = Random.Range(0, idleVehicleIDs.Count); //get a random vehicle ID from the list of idle vehicle IDs.

            var indexForVehicle = idleVehicleIDs[index];

            var spawnPosition = GenerateSpawnPositionForVehicle(vehicles[indexForVehicle - 1].spawnPositionIndex);

            vehicles[indexForVehicle - 1].transform.position = spawnPosition;
            vehicles[indexForVehicle - 1].ranIntoPlayer = false;

            //check if we're spawning this car within another car.

            // The spot is kept unless an overlap with an active vehicle is found below.
            foundSpot = true;

            // Each active vehicle other than the candidate is tested against the candidate's box
            // collider at its new position.
            for (var i = 0; i < vehicles.Length; i++)
            {
                if (vehicles[i].isActiveAndEnabled == false)
                {
                    continue;
                }

                if (i == (int)indexForVehicle - 1)
                {
                    continue;
                }

                var vehicle = vehicles[i];

                var isTrapped = Physics2D.IsTouching(vehicles[indexForVehicle - 1].GetComponent<BoxCollider2D>(), vehicle.GetComponent<BoxCollider2D>());

                if (isTrapped == false)
                {
                    continue;
                }

                //the new vehicle is stuck on a different vehicle
                //start all over again with a different vehicle and spawn position

                foundSpot = false;
                // Both this branch and the break below leave foundSpot false, so the outer loop
                // tries again with a new random pick; it repeats until a pass finds no overlap.
                attempts++;

                // attempts only decides whether the scan goes on past this overlap or stops early
                // at the seventh one.
                if (attempts < 7)
                {
                    continue;
                }

                attempts = 0;
                foundSpot = false;
                break;
            }

        }

        var chosenID = idleVehicleIDs[index];

        // Removing by position keeps the rest of the pool in ascending order.
        idleVehicleIDs.RemoveAt(index);

        vehicles[chosenID - 1].gameObject.SetActive(true);
        vehicles[chosenID - 1].Initialize();
        vehicles[chosenID - 1].ResetVehicle();

        return chosenID;
    }

    //Takes in a spawn position index
    //Searches through all of the spawn positions until it finds the one with that index
    //Generates a spawn position for a vehicle along that index
    private Vector2 GenerateSpawnPositionForVehicle(int spawnPosition)
    {
        // -1 marks that no entry carries the requested index.
        var spawnIndex = -1;

        for (var i = 0; i < vehicleSpawnPositions.Length; i++)
        {
            if (vehicleSpawnPositions[i].index == spawnPosition)
            {
                spawnIndex = i;
                break;
            }
        }

        //if we didn't find any vehicle spawn positions in the first `for` loop, then inch the vehicle over by 1.
        if (spawnIndex == -1)
        {
            // Example: asked for 4 with entries 1, 2, 3 and 5, it recurses to 5; some entry must
            // have an index at or above the request for this to stop.
            return GenerateSpawnPositionForVehicle(++spawnPosition);
        }

        //  Randomly choose which Y position the car spawns at.
        var spawnY = UnityEngine.Random.Range(vehicleSpawnPositions[spawnIndex].minMaxY.minValue, vehicleSpawnPositions[spawnIndex].minMaxY.maxValue);

        // With edges -15 and 15, right-side spawns start at x 14.5 and left-side ones at -14.5.
        var spawnPos = new Vector2(mapEdgesX.maxValue - 0.5f, spawnY);

        if (vehicleSpawnPositions[spawnIndex].spawnFromRight == false)
        {
            spawnPos = new Vector2(mapEdgesX.minValue + 0.5f, spawnY);
        }

        return spawnPos;
    }

    private void PlayerDied(PlayerDeathReason deathReason, Vector2 direction)
    {
        // Vehicles, acid and the timer can all call this; the flag makes only the first death of a
        // round count.
        if (isPlaying == false)
        {
            return;
        }

        isPlaying = false;

        player.gameObject.SetActive(false);

        // Halts every vehicle so the scene stays still during the animation.
        foreach (var vehicle in vehicles) vehicle.StopMovement();

        PlayDeathSound(deathReason);

        StartCoroutine(PlayPlayerDeathAnimation(deathReason, direction));
    }

    private void PlayDeathSound(PlayerDeathReason deathReason)
    {
        sfx.Clear();

        switch (deathReason)
        {
            case PlayerDeathReason.HitByVehicle:
                PlaySfx("Vehicle");
                PlaySfx("DeathScreen");
                break;
            case PlayerDeathReason.FellInAcid:
                PlaySfx("Pot");
                PlaySfx("DeathScreen");
                break;
            // Running out of time plays only the time sound, with no death-screen sound.
            case PlayerDeathReason.RunOutOfTime:
            default:
                PlaySfx("Time");
                break;
        }
    }

    private void DespawnVehicle(byte vehicleID)
    {
        // A non-negative result means the ID is already in the pool; otherwise its bitwise
        // complement is the insertion point.
        var idleVehicleIndex = idleVehicleIDs.BinarySearch(vehicleID);

        if (idleVehicleIndex > -1)
        {
            Debug.LogWarning("Trying to despawn vehicle we know is already despawned");
            return;
        }

        // Example: pool [1, 4] and ID 3 gives BinarySearch -2, whose complement 1 puts 3 between
        // them and keeps the order.
        idleVehicleIDs.Insert(~idleVehicleIndex, vehicleID);

        vehicles[vehicleID - 1].DeactivateVehicle();
    }

    private void OnVehicleEvent(MQVehicle.VehicleEvents vehicleEvent, byte vehicleID)
    {
        switch (vehicleEvent)
        {
            case MQVehicle.VehicleEvents.HitMapEdge:
                DespawnVehicle(vehicleID);
                break;
            case MQVehicle.VehicleEvents.HitPlayer:
                // The direction points from the vehicle to the player; the death animation shifts
                // the image along it.
                PlayerDied(PlayerDeathReason.HitByVehicle, (player.transform.position - vehicles[vehicleID - 1].transform.position).normalized);
                break;
        }
    }

    private void OnToxicRiverEvent(MQToxicRiver.ToxicRiverEvents toxicRiverEvent)
    {
        // Every river event, whatever its kind, raises an extra sprite-cycle event for all
        // subscribers, outside the FixedUpdate count.
        OnUpdateSpriteCycle();
    }

    private void OnMQTimerEvent(MQSidePanel.MQTimerEvents timerEvent)
    {
        // Any timer event is treated as running out of time.
        PlayerDied(PlayerDeathReason.RunOutOfTime, Vector2.zero);
    }

    private IEnumerator PlayPlayerDeathAnimation(PlayerDeathReason deathReason, Vector2 direction)
    {
        // Await until after the death noise has played.
        yield return new WaitForSeconds(1.0f);

        // Each frame shows for 0.08 seconds, so 10 sprites take 0.8 seconds after the one-second
        // wait.
        var sprites = deathSprites[deathReason].sprites;
        var spriteIndex = 0;
        while (sprites.Length > spriteIndex)
        {
            DeathAnimationImage.sprite = sprites[spriteIndex];

            // Read again each frame; the player object is inactive, but its transform still holds
            // where it died.
            var locationOfExplosion = player.transform.position;

            const float s = 0.05f;
            float x = locationOfExplosion.x, y = locationOfExplosion.y;
            switch (deathReason)
            {
                case PlayerDeathReason.HitByVehicle:
                    // Moves the image 0.05 units along the hit direction and enlarges it to 1.2
                    // times.
                    x += direction.x * s;
                    y += direction.y * s;

                    DeathAnimationImage.transform.localScale = Vector3.one * 1.2f;
                    break;
                case PlayerDeathReason.FellInAcid:
                    y += 0.03f;
                    break;
                case PlayerDeathReason.RunOutOfTime:
                default:
                    y += 0.6f;
                    break;
            }

            DeathAnimationImage.GetComponent<RectTransform>().position = new Vector3(x, y, 0);

            spriteIndex++;

            yield return new WaitForSeconds(0.08f);
        }

        DeathAnimationImage.transform.localScale = Vector3.one;
        // -Vector3.down is up, so this parks the image 10000 units up in world space, not at the
        // local spot below used elsewhere.
        DeathAnimationImage.GetComponent<RectTransform>().position = -Vector3.down * 10000;

        animatedPixelTransition.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.2f);

        // Started without waiting; the fade takes about 0.55 seconds, inside the 1.3-second wait
        // before the reset.
        StartCoroutine(FadeInGameOverScreen());

        yield return new WaitForSeconds(1.3f);

        OnResetGame();
    }

    private IEnumerator FadeInGameOverScreen()
    {
        gameOverScreen.gameObject.SetActive(true);
        var currAlpha = 0f;

        // Alpha rises by 2 per second until it passes 1.1, then is set to exactly 1 below.
        while (currAlpha < 1.1f)
        {
            var c = gameOverScreen.color;
            c.a = currAlpha;
            gameOverScreen.color = c;

            currAlpha += Time.deltaTime * 2f;

            yield return null;
        }

        var finalColor = gameOverScreen.color;
        finalColor.a = 1f;
        gameOverScreen.color = finalColor;
    }

    /// <summary>
    /// Waits one second, then raises OnResetGame, which runs ResetGameLocal and any other
    /// subscriber.
    /// </summary>
    private IEnumerator ResetGameAfterDelay()
    {
        yield return new WaitForSeconds(1.0f);
        OnResetGame();
    }

    private void ResetGameLocal()
    {
        _isResetByStartOrStopTask = true;

        animatedPixelTransition.gameObject.SetActive(false);

        player.ResetPlayer();

        player.gameObject.SetActive(true);

        DeathAnimationImage.transform.localScale = Vector3.one;
        DeathAnimationImage.transform.localPosition = Vector3.down * 10000;

        gameOverScreen.gameObject.SetActive(false);

        sidePanel.ResetTimers();

        // Rebuilt in ascending ID order, so the pool stays sorted for DespawnVehicle.
        idleVehicleIDs.Clear();

        for (byte i = 0; i < vehicles.Length; i++)
        {
            vehicles[i].ResetVehicle();
            idleVehicleIDs.Add((byte)(i + 1));
        }

        // Example: 12 vehicles give 12 / 5 + 1 = 3 starting vehicles, and 4 vehicles give 1.
        for (var i = 0; i < (vehicles.Length / 5) + 1; i++)
        {
            SpawnVehicle();
        }

        sfx.Clear();

        // Set last, so FixedUpdate does nothing until the round is fully set up.
        isPlaying = true;
    }

    private void WinAndClose()
    {
        _isResetByStartOrStopTask = false;

        manager.CompleteTask();
    }

    private void SpawnVehicleInRandomSpot()
    {
        // Starts from the first three spawn entries, then the loop puts the entry with index 1, 2
        // or 3 into slot index - 1 where one exists.
        var positions = new[] {vehicleSpawnPositions[0], vehicleSpawnPositions[1], vehicleSpawnPositions[2]};

        foreach (var t in vehicleSpawnPositions)
        {
            if(t.index != 1 && t.index != 2 && t.index != 3 )
            {
                continue;
            }

            positions[t.index - 1] = t;
        }

        if (vehicles.Length < 6)
        {
            Debug.LogError("Not enough vehicles to use the three new patterns!");
            return;
        }

        // Picks one vehicle from slots 0 to 5, one from 6 to 11 and one from 12 up, since the
        // integer Random.Range leaves out its upper bound.
        var indexToUse = new int[] {Random.Range(0, 6), Random.Range(6, 12), Random.Range(12, vehicles.Length)};

        for (var i = 0; i < 3; i++)
        {
            var vehicle = vehicles[indexToUse[i]];

            vehicle.gameObject.SetActive(true);
            vehicle.Initialize();
            vehicle.ResetVehicle();

            var spawnPos = GenerateSpawnPositionForVehicle(positions[i].index);

            vehicle.transform.position = spawnPos;
        }
    }

    public float GetCanvasScale()
    {
        // Reads the x scale of the Canvas found in Awake.
        return parentCanvas.transform.localScale.x;
    }

    public void PlaySfx(string ID)
    {
        // Each call fetches a new instance of the effect stored under ID and fires it without
        // keeping a handle.
        var mqSfx = sfx.KeysToFastSFX[ID].FetchNewInstance();
        mqSfx.FireAndForget();
    }
}
