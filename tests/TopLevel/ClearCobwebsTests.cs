/*
 * Builds a ClearCobwebs panel whose duster is a DraggableItem folder holding a 10x10 head and an
 * image with two sprites. Two Cobweb images sit at x = 0 and x = 500; each shares three sprites
 * and points back to the panel. Once the round is interactive, the web under the head keeps its
 * first sprite until dragging starts. Dragging switches the duster to its second sprite and moves
 * the web forward one sprite per half second or so until it is cleared. Clearing the second web,
 * after the head is moved onto it, completes the round and ends interaction.
 */
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using DraggableItem = Prefabs.UI.Task_Panels.Common.DraggableTaskPanel.DraggableItem;

namespace Tests.TopLevel
{
    public class ClearCobwebsTests
    {
        [Fact]
        public void SweepingTheDusterHeadOverEachWebClearsItASpriteASecondAndTheLastWebCompletesTheTask()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<ClearCobwebs>(out var go);
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            var folder = kit.Rect("duster", go.transform).gameObject;
            var duster = folder.AddComponent<DraggableItem>();
            var head = kit.Rect("head", folder.transform, 10, 10);
            var dusterImg = kit.Image("duster image", folder.transform);
            Sprite[] dusterSprites = { Parts.Picture(), Parts.Picture() };
            Set(panel, "dragFolder", folder);
            Set(panel, "dusterHead", head);
            Set(panel, "dusterImg", dusterImg);
            Set(panel, "dusterSprites", dusterSprites);
            Set(panel, "sfx", kit.Add<SfxGroup>("sfx", go.transform));
            Sprite[] webSprites = { Parts.Picture(), Parts.Picture(), Parts.Picture() };
            // Web 0 sits at the origin under the head. Web 1 sits at x = 500 and is out of reach
            // until the head is moved there.
            var webs = Enumerable.Range(0, 2).Select(i =>
            {
                var web = kit.Image("web" + i, go.transform).gameObject.AddComponent<Cobweb>();
                web.transform.position = new Vector3(500 * i, 0);
                Set(web, "sprites", webSprites);
                Set(web, "parent", panel);
                return web;
            }).ToArray();
            Set(panel, "webs", webs);
            var round = kit.TaskFor(go);
            round.ToggleInteract();

            // The head over a web does nothing until the duster is picked up.
            Frames.Wait(1.5f);
            Assert.Same(webSprites[0], webs[0].GetComponent<Image>().sprite);

            duster.StartDragging(dusterImg);
            Frames.Wait(0.5f);
            // After 0.5 s of dragging, the web has stepped to its second sprite and the duster
            // shows its dragging sprite.
            Assert.Same(webSprites[1], webs[0].GetComponent<Image>().sprite);
            Assert.Same(dusterSprites[1], dusterImg.sprite);
            // One more second (1.5 s in all) takes web 0 through its third sprite to cleared. Web
            // 1 is untouched, so the round is not complete.
            Frames.Wait(1f);
            Assert.True(webs[0].Cleared);
            Assert.False(webs[1].Cleared);
            Assert.False(round.IsCompleted);

            head.position = new Vector3(500, 0);
            // 1.6 s is just over the 1.5 s web 0 needed, so web 1 clears. Being the last web, it
            // completes the round and switches interaction off.
            Frames.Wait(1.6f);
            Assert.True(webs[1].Cleared);
            Assert.True(round.IsCompleted);
            Assert.False(round.isInteracting);
            kit.NoErrors();
        }
    }
}
