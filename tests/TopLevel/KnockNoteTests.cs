/*
 * Tests KnockNote inside a SecretKnock_IO under a HallwaySabotageBG. Two gravity-free notes start
 * above a trigger track tagged Track1 and are moved onto it. There both become playable, the note
 * at positive x takes side 1, and the knock counts two spawned knocks. A played note turns green
 * and is destroyed on leaving the track without a mistake. An unplayed note is destroyed too, but
 * it marks the knock as a mistake and raises the wind state to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.TopLevel
{
    public class KnockNoteTests
    {
        [Fact]
        public void ANoteCrossingATrackCountsAsAKnockAndLeavingItUnplayedIsAMistakeWhileAPlayedOneGoesQuietly()
        {
            var scene = new GameObject("hallway");
            var wind = scene.AddComponent<HallwaySabotageBG>();
            var knock = Frames.Inactive("knock").AddComponent<SecretKnock_IO>();
            // The component is disabled while its object is active, so it gets no Update calls but
            // the notes under it still take part in physics.
            knock.enabled = false;
            knock.transform.SetParent(scene.transform);
            knock.gameObject.SetActive(true);
            var track = new GameObject("track") { tag = "Track1" };
            track.transform.SetParent(scene.transform);
            // A wide trigger at the origin; notes at x -2 and x 2 both overlap it once moved to y
            // 0.
            track.AddComponent<BoxCollider2D>().size = new Vector2(10f, 1f);
            track.GetComponent<BoxCollider2D>().isTrigger = true;

            KnockNote Note(float x)
            {
                var go = new GameObject("note");
                go.transform.SetParent(knock.transform);
                go.transform.position = new Vector3(x, 5f);
                go.AddComponent<Image>();
                go.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
                // Gravity is off, so notes move only when their positions are set; the Rigidbody2D
                // is what lets trigger events fire.
                go.AddComponent<Rigidbody2D>().gravityScale = 0f;
                return go.AddComponent<KnockNote>();
            }
            try
            {
                var played = Note(-2f);
                var missed = Note(2f);
                // Frames run between moves so physics sees each note outside, then inside, then
                // outside the trigger, producing enter and exit events.
                Frames.Wait(0.1f);
                played.transform.position = new Vector3(-2f, 0f);
                missed.transform.position = new Vector3(2f, 0f);
                Frames.Wait(0.1f);
                Assert.True(missed.isPlayable);
                Assert.Equal(1, missed.noteSide);
                Assert.Equal(2, (int)Tests.Fields.Get(knock, "knocksSpawned"));

                played.PlayNote();
                Assert.Equal(Color.green, played.GetComponent<Image>().color);
                played.transform.position = new Vector3(-2f, -5f);
                Frames.Wait(0.1f);
                Assert.True(played == null);
                Assert.False(knock.isMistake);

                missed.transform.position = new Vector3(2f, -5f);
                Frames.Wait(0.1f);
                Assert.True(missed == null);
                Assert.True(knock.isMistake);
                Assert.Equal(1, wind.WindState);
            }
            finally { Object.DestroyImmediate(scene); }
        }
    }
}
