/*
 * Checks that a note with a broken chance of 100 breaks at once, while a note with a chance of 0
 * stays whole, and that each note removes itself on its own timer. Both notes share the same three
 * crack sprites, so after its first frame the broken note must show one of them.
 */
using Prefabs.UI.Task_Panels.MallardMansion.Gramophone_IO;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Prefabs
{
    public class GramophoneNoteHandlerTests
    {
        static GameObject Note(int brokenChance, Sprite[] sprites)
        {
            var go = new GameObject("note");
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<BoxCollider2D>();
            var note = go.AddComponent<GramophoneNoteHandler>();
            note.brokenChance = brokenChance;
            Set(note, "sprites", sprites);
            return go;
        }

        [Fact]
        public void ABrokenNoteCracksStopsCollidingAndLastsOneSecondAWholeOneFiveSeconds()
        {
            // A Player-tagged object exists while the notes run, and it is destroyed at the end so
            // it does not remain for later tests.
            var player = new GameObject("player") { tag = "Player" };
            Sprite[] cracks = { Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero), Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero), Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero) };
            GameObject broken = Note(100, cracks), whole = Note(0, cracks);

            EngineLoop.RunFrame();
            Assert.False(broken.GetComponent<Collider2D>().enabled);
            Assert.Contains(broken.GetComponent<SpriteRenderer>().sprite, cracks);
            Assert.True(whole.GetComponent<Collider2D>().enabled);

            // After 65 more frames only the broken note is gone; the whole note lasts through the
            // further 250.
            EngineLoop.Run(65);
            Assert.True(broken == null);
            Assert.False(whole == null);

            EngineLoop.Run(250);
            Assert.True(whole == null);
            Object.Destroy(player);
        }
    }
}
