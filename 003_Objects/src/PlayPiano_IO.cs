/*
 * Runs a note-hitting minigame. Update spawns notes on a timer and breaks any note whose ring has
 * shrunk to scale 1 or less, counting that as a mistake. PlayNote is called with a key index and
 * clears the newest pending note of that type. OnEnable destroys leftover notes and resets the
 * counters. The task completes once 48 notes have been hit correctly; a mistake plays the fail
 * sound and rechecks the win after 0.7s.
 */
using System.Collections.Generic;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;

public class PlayPiano_IO : DraggableTaskPanel {
   [SerializeField] private GameObject notePrefab;
   [SerializeField] private Transform notesParent;
   [SerializeField] private Transform[] notesSpawnPositions;
   [SerializeField] private AudioClip noteSound;
   [SerializeField] private AudioClip failSound;
   /// <summary>
   /// Pending notes in spawn order; an entry leaves the list when it is hit, when it is dropped by
   /// a wrong key, or when Update breaks it.
   /// </summary>
   [HideInInspector] public List<PianoNoteHandler> notes;
   [HideInInspector] public bool isMistake;
   private float spawnNoteDelay;
   private float currentSpawnNoteDelay;
   private float endGameDelay;
   private int notesPlayed;
   private int notesSpawned;

   private void Update() {
      currentSpawnNoteDelay += Time.deltaTime;
      if (currentSpawnNoteDelay >= spawnNoteDelay) {
         currentSpawnNoteDelay = 0;
         SpawnNote();
      }
        
      // Walks backwards so RemoveAt does not shift entries that are still to be checked.
      for (int i = notes.Count - 1; i >= 0; i--) {
         // A ring at or below scale 1 means the note's window has passed.
         if (notes[i].ring.transform.localScale.x <= 1f) {
            Mistake();
            notes[i].BreakNote();
            notes.RemoveAt(i);
         }
      }
   }

   protected override void OnEnable() {
      // Clears notes left from an earlier session; the list is cleared next so it holds no
      // destroyed handlers.
      foreach (Transform child in notesParent) {
         Destroy(child.gameObject);
      }
      notes.Clear();
        
      completedPanel.SetActive(false);
      isMistake = false;
      buttonCanvasGroup.enabled = true;
      // The first note spawns 0.4s after the panel is enabled.
      spawnNoteDelay = 0.4f;
      currentSpawnNoteDelay = 0f;
      notesPlayed = 0;
      notesSpawned = 0;

      if (HasCompletedTask()) {
         completedPanel.SetActive(true);
         var button = GetComponentInChildren<GrayscaleButton>();
         button.Interactable(false);
         taskFinished = true;
      }
   }

   private void SpawnNote() {
      notesSpawned++;
      PianoNoteHandler noteHandler = Instantiate(notePrefab, notesParent).GetComponent<PianoNoteHandler>();
      // Integer Random.Range excludes its max, so any spawn point can be picked and the type is 0
      // to 3.
      Transform chosenPosition = notesSpawnPositions[Random.Range(0,notesSpawnPositions.Length)];
      noteHandler.transform.localPosition = chosenPosition.localPosition;
      noteHandler.type = Random.Range(0, 4);
      notes.Add(noteHandler);

      // Interval to the next regular spawn: 0.25s after notes 3 and 6, 0.125s after 10, 15 and 21,
      // 0.083s after 27 to 45 (an extra note queued by one of these keeps its interval), otherwise
      // back to 0.4s.
      switch (notesSpawned) {
         case 3:
         case 6:
            spawnNoteDelay = 0.25f;
            break;
         case 10:
         case 15:
         case 16:
         case 21:
         case 22:
            spawnNoteDelay = 0.125f;
            break;
         case 27:
         case 28:
         case 33:
         case 34:
         case 39:
         case 40:
         case 45:
         case 46:
            spawnNoteDelay = 0.083f;
            break;
         default:
            spawnNoteDelay = 0.4f;
            break;
      }

      // Adds chords: a second note follows 0.06s after notes 9, 15, 21, 27, 33 and 39, and 0.09s
      // after note 45, outside the regular timer.
      switch (notesSpawned) {
         case 9:
         case 15:
         case 21:
         case 27:
         case 33:
         case 39:
            Invoke(nameof(SpawnNote), 0.06f);
            break;
         case 45:
            Invoke(nameof(SpawnNote), 0.09f);
            break;
      }
   }

   public void PlayNote(int noteType) {
      bool success = false;
        
      // Searches from the newest note, so when two pending notes share a type the later one is
      // taken.
      for (int i = notes.Count - 1; i >= 0; i--) {
         if (notes[i].type == noteType) {
            notes[i].PlayedCorrectly();
            notes.RemoveAt(i);
            AudioSource.PlayClipAtPoint(noteSound, new Vector3(0f,0f,0f));
            success = true;
            break;
         }
      }

      if (!success) {
         Mistake();
         // A wrong key also drops the oldest pending note from the list, so Update will not break
         // it and count it as a second mistake.
         if (notes.Count > 0) {
            notes.RemoveAt(0);
         }
      } else {
         notesPlayed++;
      }
        
      CheckWinCondition();
   }

   public void Mistake() {
      isMistake = true;
      AudioSource.PlayClipAtPoint(failSound, new Vector3(0f,0f,0f));
      Invoke(nameof(CheckWinCondition), 0.7f);
   }

   public void CheckWinCondition() {
      // Only correct hits raise notesPlayed, so misses never count toward the 48.
      if (notesPlayed >= 48) {
         CompleteTask();
      }
   }
}
