/*
 * Checks the note game of PlayPiano_IO. Piano builds the panel with an inactive note prefab that
 * carries a PianoNoteHandler and its ring, one spawn spot, a completed panel and a CanvasGroup for
 * the buttons, with the notes list set before activation. The first test plays the first listed
 * note's own type every frame until onComplete fires and expects a win with no mistake. The second
 * lets a note's ring close unplayed and checks that the note is removed, its ring hidden and a
 * mistake recorded. It also checks that playing a key with no note present is a mistake.
 */
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class PlayPiano_IOTests
    {
        static (PlayPiano_IO panel, GameObject root) Piano()
        {
            var root = new GameObject("piano");
            GameObject Child(string name, Transform parent = null) { var go = new GameObject(name); go.transform.SetParent(parent ?? root.transform); return go; }
            // The prefab stays inactive until its ring is assigned, and it is activated before the
            // panel.
            var note = Frames.Inactive("note");
            note.transform.SetParent(root.transform);
            var handler = note.AddComponent<PianoNoteHandler>();
            handler.ring = Child("ring", note.transform).transform;
            var go = Frames.Inactive("play piano");
            go.transform.SetParent(root.transform);
            go.AddComponent<AudioSource>();
            var panel = go.AddComponent<PlayPiano_IO>();
            panel.notes = new System.Collections.Generic.List<PianoNoteHandler>();
            Set(panel, "mainFrame", Child("frame").AddComponent<RectTransform>());
            Set(panel, "notePrefab", note);
            Set(panel, "notesParent", Child("notes").transform);
            Set(panel, "notesSpawnPositions", new[] { Child("spot").transform });
            Set(panel, "completedPanel", Child("completed"));
            Set(panel, "buttonCanvasGroup", Child("buttons").AddComponent<CanvasGroup>());
            note.SetActive(true);
            go.SetActive(true);
            return (panel, root);
        }

        [Fact]
        public void PlayingEveryNoteOnItsKeyAsItComesCompletesTheTaskAtFortyEight()
        {
            var (panel, root) = Piano();
            bool? completed = null;
            panel.onComplete += won => completed = won;
            try
            {
                // The 4000-frame cap ends the loop if onComplete is never raised, and the nullable
                // flag stops it as soon as the event arrives.
                for (int frame = 0; frame < 4000 && completed == null; frame++)
                {
                    EngineLoop.RunFrame();
                    // A key is pressed only while a note exists, always the type of the first note
                    // in the list.
                    if (panel.notes.Count > 0)
                        panel.PlayNote(panel.notes[0].type);
                }
                Assert.True(completed);
                Assert.False(panel.isMistake);
            }
            finally
            {
                Object.DestroyImmediate(root);
            }
        }

        [Fact]
        public void ANoteLeftUntilItsRingClosesBreaksAndAWrongKeyIsAMistake()
        {
            var (panel, root) = Piano();
            try
            {
                Frames.Wait(0.45f);
                PianoNoteHandler first = Assert.Single(panel.notes);
                // 0.45 s in, exactly one note has spawned, and its ring is still larger than scale
                // 1.
                Assert.True(first.ring.localScale.x > 1f);
                // After 1.55 s in total, the ring has closed and the unplayed note has broken.
                Frames.Wait(1.1f);
                Assert.DoesNotContain(first, panel.notes);
                Assert.False(first.ring.gameObject.activeSelf);
                Assert.True(panel.isMistake);

                panel.isMistake = false;
                // With the list emptied, PlayNote(2) has no note to match, so it counts as a wrong
                // key.
                panel.notes.Clear();
                panel.PlayNote(2);
                Assert.True(panel.isMistake);
            }
            finally
            {
                Object.DestroyImmediate(root);
            }
        }
    }
}
