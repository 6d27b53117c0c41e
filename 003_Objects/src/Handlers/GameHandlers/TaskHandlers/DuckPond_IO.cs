using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Prefabs.UI.Task_Panels;
using System.Linq;
using Prefabs.UI.Task_Panels.Common;

namespace Handlers.GameHandlers.TaskHandlers
{
    /// <summary>
    /// Mini-task where ducks carrying accessory combinations cross the pond and the player must
    /// click the one whose combination equals the poster duck's.
    /// </summary>
    public partial class DuckPond_IO : DraggableTaskPanel
    {
        public DuckPond_IO_Duck duckPrefab;
        public DuckPond_IO_Duck posterDuck;
        public Transform spawnPoint;
        public MoveTrack[] moveTracks;
        public float spawnInterval;

        /// <summary>
        /// At most this many ducks are on the pond at once; the spawn loop waits for a duck to be
        /// destroyed before adding another.
        /// </summary>
        private int maxNumberSpawnedDuck = 3;
        /// <summary>
        /// Holds every combination string, one character per accessory; with three accessories it
        /// holds the eight strings from "000" to "111".
        /// </summary>
        private List<string> possibleCombinationList = new List<string>();
        /// <summary>
        /// Combinations not yet spawned in the current round; each spawn removes one, so no
        /// combination appears twice until the next reset.
        /// </summary>
        private List<string> currentCombinationList;
        private string targetCombination;
        private List<DuckPond_IO_Duck> spawnedDucks;
        private Coroutine randomizeDuckCoroutine;
        private float BACKGROUND_SOUND_MAX_VOLUME = 0.2f;
        private float BACKGROUND_SOUND_INCREASE_RATE = 0.2f;

        [Serializable]
        public class MoveTrack
        {
            public Transform transform;
            public Transform startPoint;
            public Transform middlePoint;
            public Transform endPoint;
        }

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void OnEnable()
        {
            // The lists are built here rather than in Awake, so every time the panel is enabled it
            // starts with a new target and an empty pond.
            base.OnEnable();

            // Data initialization
            currentCombinationList = new List<string>();
            if (spawnedDucks == null) spawnedDucks = new List<DuckPond_IO_Duck>();
            GenerateAllCombinations();

            // Poster duck initialization
            targetCombination = possibleCombinationList[UnityEngine.Random.Range(0, possibleCombinationList.Count)];
            // The poster duck needs as many accessory images as the string has characters,
            // otherwise SetAccessory logs an error and leaves it unchanged.
            posterDuck.SetAccessory(CombinationToBoolArray(targetCombination));

            // Resetting
            ResetTask();

            // Play background sound
            StartCoroutine(audioManager.SimulateIncreasingFadeInAmbientSound(true, gameObject, "DockWorld_DuckPond_Background", BACKGROUND_SOUND_MAX_VOLUME, BACKGROUND_SOUND_INCREASE_RATE));
        }

        private void OnDisable()
        {
            // A disabled object has already stopped its coroutines, but the handle must still be
            // cleared so that RandomizeDucks can start a new loop after the panel is enabled
            // again.
            if (randomizeDuckCoroutine != null)
            {
                StopCoroutine(randomizeDuckCoroutine);
                randomizeDuckCoroutine = null;
            }
        }

        /// <summary>
        /// Runs every physics step, but RandomizeDucks starts the loop only while no handle is
        /// stored, so a single loop runs at a time.
        /// </summary>
        private void FixedUpdate()
        {
            if (isWorking)
            {
                RandomizeDucks();
            }
        }

        /// <summary>
        /// Called when a duck is clicked
        /// </summary>
        public void SelectDuck(DuckPond_IO_Duck duck)
        {
            // The clicked duck starts its path again from the beginning whether or not the answer
            // is right.
            duck.Move();

            // Get the selected accessories 
            string currentCombination = duck.GetAccessory();
            ReadOnlySpan<char> currentCombinationSpan = currentCombination.AsSpan();
            ReadOnlySpan<char> targetCombinationSpan = targetCombination.AsSpan();
            // Only the first three characters are compared, so both strings must be at least three
            // characters long or the span index throws.
            int totalCount = 3, matchedCount = 0;
            for (int i = 0; i < totalCount; i++)
            {
                if (currentCombinationSpan[i] == targetCombinationSpan[i])
                {
                    matchedCount++;
                }
            }
            Debug.Log($"Selected accessory: {currentCombination}. Matched {matchedCount}/{totalCount}");
            // Only a full match finishes the task; a partial match such as 2/3 counts the same as
            // a miss.
            if (matchedCount == totalCount)
            {
                MonitorCameraEffect("DockWorld_TunnelDigging_Finish1");
                StartCoroutine(playSoundFX("DockWorld_DuckPond_Finish2", soundParent, 0.5f, FishingPondSFXPlayer));

                FinishTask();

                // Turn off background sound
                StartCoroutine(audioManager.SimulateDecreasingFadeOutAmbientSound(true, gameObject, "DockWorld_DuckPond_Background", BACKGROUND_SOUND_INCREASE_RATE));
            }
            else
            {
                MonitorCameraEffectInstant("DockWorld_TunnelDigging_Reject");
                StartCoroutine(playSoundFX("DockWorld_DuckPond_Wrong2", soundParent, 0.2f, FishingPondSFXPlayer));
            }
        }

        #region Duck randomizing
        
        /// <summary>
        /// Start spawning ducks if the spawning coroutine isn't running
        /// </summary>
        private void RandomizeDucks()
        {
            if (randomizeDuckCoroutine == null)
            {
                randomizeDuckCoroutine = StartCoroutine(RandomizeDucksCoroutine());
            }
        }
        
        private IEnumerator RandomizeDucksCoroutine()
        {
            // Checked once per interval, so the loop ends at most one spawnInterval after
            // isWorking turns false.
            while (isWorking)
            {
                // Check if there're still spare combination that hasn't spawned as Duck
                if (spawnedDucks.Count < maxNumberSpawnedDuck && currentCombinationList.Count > 0)
                {
                    // Create a ducks
                    DuckPond_IO_Duck spawnedDuck = Instantiate(duckPrefab, transform);

                    // Select the combination, remove it from the queue
                    int randomCombinationIndex = UnityEngine.Random.Range(0, currentCombinationList.Count);
                    string selectedCombination = currentCombinationList[randomCombinationIndex];
                    // Removing the combination once it is picked keeps each round free of
                    // duplicates; the round is over when the list is empty.
                    currentCombinationList.RemoveAt(randomCombinationIndex);

                    // Set the duck's accessories to the selected combination
                    bool[] boolStatus = CombinationToBoolArray(selectedCombination);
                    spawnedDuck.SetAccessory(boolStatus);

                    // Set the duck's position, the spawn point is static for now, but it might change in the future
                    spawnedDuck.transform.position = spawnPoint.position;

                    // Set the duck's moving curve
                    MoveTrack randomTrack = moveTracks[UnityEngine.Random.Range(0, moveTracks.Length)];
                    // This replaces the spawnPoint position set just above, so the duck actually
                    // starts at the start point of the chosen track.
                    spawnedDuck.transform.position = randomTrack.startPoint.transform.position;
                    spawnedDuck.SetMovePoint(spawnedDuck.transform.position, randomTrack.middlePoint.transform.position, randomTrack.endPoint.transform.position);

                    // Set the event trigger, when ducks reached the end point, deactivate the duck
                    int duckReachedEndPointCount = 0;
                    spawnedDuck.OnMoveEnded += () =>
                    {
                        duckReachedEndPointCount++;
                        // The duck is destroyed on its third arrival at the end point, not on the
                        // first, so it crosses the pond more than once before leaving.
                        if (duckReachedEndPointCount >= 3)
                        {
                            spawnedDucks.Remove(spawnedDuck);
                            Destroy(spawnedDuck.gameObject);
                        }
                    };

                    // Set that duck's click for the task
                    spawnedDuck.eventTrigger.triggers[0].callback.AddListener((eventData) => SelectDuck(spawnedDuck));

                    // Add the spawned duck to the list
                    spawnedDucks.Add(spawnedDuck);
                }

                // Reset combination if all combinations have already been generated, and all ducks have already been spawned
                if (currentCombinationList.Count <= 0 && spawnedDucks.Count <= 0)
                {
                    // ResetTask stops this loop and clears the handle, so the next FixedUpdate
                    // starts a new loop for the refilled list.
                    ResetTask();
                }

                // Wait for specified interval
                yield return new WaitForSeconds(spawnInterval);
            }
           
            yield break;
        }
        private void GenerateAllCombinations()
        {
            // Clear the current list
            possibleCombinationList.Clear();

            bool[] falseArray = {false, false, false};
            bool[] trueArray = {true, true, true};

            // Create all combinations of the booleans
            for (int i = 0; i < (1 << falseArray.Length); i++) // Generate all combinations using bit manipulation
            {
                bool[] combination = new bool[falseArray.Length];
                for (int j = 0; j < falseArray.Length; j++)
                {
                    // Check if the bit at position j is set
                    // If set, add the corresponding value from array2; otherwise, from array1
                    combination[j] = ((i >> j) & 1) == 0 ? falseArray[j] : trueArray[j];
                }

                // Write down the combination
                string combinationString = "";
                foreach (bool boolean in combination)
                {
                    combinationString += (boolean? 1 : 0).ToString();
                }
                Debug.Log($"New combination generated: {combinationString}");
                possibleCombinationList.Add(combinationString);
            }
        }
        
        /// <summary>
        /// Reset the task, to be called at the beginning, after all combinations are spawned, or if manually requested(not required)
        /// </summary>
        private void ResetTask()
        {
            Debug.Log("Task reset.");

            // Save the fresh combination list
            currentCombinationList.Clear();
            // This makes a new list, so removing entries during spawning leaves
            // possibleCombinationList untouched for later resets.
            currentCombinationList = possibleCombinationList.Select(string.Copy).ToList();

            // Halt the randomize coroutine
            if (randomizeDuckCoroutine != null)
            {
                StopCoroutine(randomizeDuckCoroutine);
                randomizeDuckCoroutine = null;
            }

            // Destroy the remaining ducks
            if (spawnedDucks != null)
            {
                foreach (DuckPond_IO_Duck duck in spawnedDucks)
                {
                    Destroy(duck.gameObject);
                }
                spawnedDucks.Clear();
            }
        }
        
        #endregion

        private void FinishTask()
        {
            // The task is completed with a value of 3; FailTask passes -250 to the same method.
            base.CompleteTask(3);
        }

        private void FailTask()
        {
            base.CompleteTask(-250);
        }
        
        /// <summary>
        /// Convert a string like "000" to bool array like {false false false}
        /// </summary>
        private static bool[] CombinationToBoolArray(string combination)
        {
            // A character other than '0' or '1' is logged and its slot stays false, so the output
            // length always equals the input length.
            bool[] boolArray = new bool[combination.Length];
            for (int i = 0; i < combination.Length; i++)
            {
                if (combination[i] == '0')
                {
                    boolArray[i] = false;
                }
                else if (combination[i] == '1')
                {
                    boolArray[i] = true;
                }
                else
                {
                    Debug.LogError("Unknown character in combination.");
                }
            }
            return boolArray;
        }
    }
}
