/*
 * Builds three pots with identical names, each holding two pieces with their own bodies and box
 * colliders, as copies of one prefab would be. After opening, every pot image must be enabled. The
 * private BreakPot is then invoked by reflection on the second pot's body: that pot's image must
 * turn off and its pieces must show and move, while the first pot's pieces stay off. Because the
 * pots share names, this last check shows the pieces are tied to the broken pot itself rather than
 * found by name.
 */
using System.Linq;
using System.Reflection;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class SmashPotsTests
    {
        [Fact]
        public void PotsWithFewerThanEightPiecesOpenAndABrokenPotScattersItsOwnPieces()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<SmashPots>(out var go);
            // Three pots of one prefab (same names), each with two pieces.
            var pots = Enumerable.Range(0, 3).Select(i =>
            {
                var pot = kit.Image("pot", go.transform);
                // Zero gravity keeps pots and pieces still, so any velocity seen later comes from
                // breaking.
                pot.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
                pot.gameObject.AddComponent<PolygonCollider2D>();
                pot.gameObject.AddComponent<AudioSource>();
                for (int p = 0; p < 2; p++)
                {
                    var piece = kit.Image("piece" + p, pot.transform);
                    piece.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
                    piece.gameObject.AddComponent<BoxCollider2D>();
                }
                return pot;
            }).ToArray();
            Set(panel, "pots", pots);
            Set(panel, "emerald", kit.Rect("emerald", go.transform).gameObject);
            Set(panel, "poofPrefab", kit.Keep(new GameObject("poof")));
            Set(panel, "sfx", kit.Add<SfxGroup>("sfx", go.transform));
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            kit.TaskFor(go).ToggleInteract();
            EngineLoop.RunFrame();
            kit.NoErrors();
            Assert.All(pots, p => Assert.True(p.enabled));

            var broken = pots[1].GetComponent<Rigidbody2D>();
            // A nonzero release velocity gives the scattered pieces a velocity to check.
            Set(panel, "releaseVelocity", new Vector2(40, 10));
            // The private method is looked up by name; if none matches, GetMethod returns null and
            // the Invoke throws.
            typeof(SmashPots).GetMethod("BreakPot", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(panel, new object[] { broken });
            kit.NoErrors();
            Assert.False(pots[1].enabled);
            // Passing true includes colliders on inactive objects, so the pieces are found even if
            // they are hidden.
            var pieces = pots[1].GetComponentsInChildren<BoxCollider2D>(true);
            Assert.All(pieces, p => Assert.True(p.enabled && p.GetComponent<Image>().enabled));
            Assert.All(pieces, p => Assert.NotEqual(Vector2.zero, p.attachedRigidbody.velocity));
            // The first pot was never broken, so all its pieces must still be disabled.
            Assert.All(pots[0].GetComponentsInChildren<BoxCollider2D>(true), p => Assert.False(p.enabled));
        }
    }
}
