/*
 * ConfirmScene builds the confirm panel's hierarchy under a canvas. The parts are an inactive
 * holder for the ConfirmPanelHandler, a separate hidden panel with border, tab icon, two text
 * blocks, three slotted buttons, and an ignore parent and toggle. It also adds a hidden claw
 * machine with prize bin, claw and exit, plus a shop tab outside the canvas whose
 * CollectablesTabHandler toggle is on. The first test opens a one-currency priced purchase and
 * checks the price text and the hidden second slot. It then confirms with button 0, which reports
 * 1 at once and closes the panel a few frames later. The second test checks that a zero cost never
 * opens. It then shows that a two-currency purchase reveals the second slot and that the cancel
 * button 2 reports 0, drops the cached currency, closes the panel, and shuts the machine, its exit
 * claw and its clone.
 */
using System.Collections.Generic;
using Handlers.LobbyHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class ConfirmPanelHandlerTests
    {
        /// <summary>The claw machine's confirm panel as its prefab holds it, under a canvas, with the shop's open tab.</summary>
        sealed class ConfirmScene : System.IDisposable
        {
            /// <summary>
            /// The handler lives on the holder, while the panel it opens and closes is a separate
            /// sibling object.
            /// </summary>
            public readonly ConfirmPanelHandler Confirm;
            public readonly ClawMachinePanelHandler Machine;
            /// <summary>
            /// Each text sits under text, label, row and block, so its parent's parent's parent is
            /// the block the first test checks for activity.
            /// </summary>
            public readonly TextMeshProUGUI[] Texts = new TextMeshProUGUI[2];
            /// <summary>
            /// As the tests use them, index 0 confirms, index 1 sits in a slot shown only when a
            /// second currency is given, and index 2 cancels.
            /// </summary>
            public readonly ModularUIButtonHandler[] Buttons = new ModularUIButtonHandler[3];
            /// <summary>
            /// The tab is a root of its own, not under the canvas, so Dispose destroys it
            /// separately.
            /// </summary>
            readonly GameObject root, tab;

            /// <summary>
            /// Each call adds one named RectTransform child and returns it, so nested calls build a
            /// path of several levels in one expression.
            /// </summary>
            static GameObject Under(Transform parent, string name) { var go = new GameObject(name); go.AddComponent<RectTransform>(); go.transform.SetParent(parent); return go; }

            public ConfirmScene()
            {
                root = new GameObject("canvas");
                root.AddComponent<Canvas>();
                root.AddComponent<CanvasGroup>();
                GameObject holder = Under(root.transform, "confirm");
                // Unity runs no Awake or OnEnable on a component of an inactive object. Keeping
                // the holder inactive until the end of the constructor lets the handler start with
                // every field already set.
                holder.SetActive(false);
                Confirm = holder.AddComponent<ConfirmPanelHandler>();
                GameObject panel = Under(root.transform, "panel");
                panel.SetActive(false);
                Confirm.panel = panel;
                Set(Confirm, "border", Under(Under(panel.transform, "frame").transform, "border").GetComponent<RectTransform>());
                GameObject icons = Under(panel.transform, "icons");
                icons.AddComponent<HorizontalLayoutGroup>();
                Set(Confirm, "tabIcon", Under(icons.transform, "icon").AddComponent<Image>());
                for (int i = 0; i < 2; i++)
                {
                    GameObject block = Under(panel.transform, "block" + i);
                    block.AddComponent<Image>();
                    Texts[i] = Under(Under(Under(block.transform, "row").transform, "label").transform, "text").AddComponent<TextMeshProUGUI>();
                }
                for (int i = 0; i < 3; i++)
                {
                    GameObject button = Under(Under(panel.transform, "slot" + i).transform, "button" + i);
                    // Each button starts inactive inside its own slot; the handler decides which
                    // slots show.
                    button.SetActive(false);
                    Buttons[i] = button.AddComponent<ModularUIButtonHandler>();
                    Buttons[i].button = button.AddComponent<Button>();
                }
                Set(Confirm, "confirmTexts", Texts);
                Set(Confirm, "confirmButtons", Buttons);
                Set(Confirm, "ignoreButtonParent", Under(panel.transform, "ignore"));
                Set(Confirm, "ignorePromptToggle", Under(panel.transform, "toggle").AddComponent<Toggle>());
                // The claw machine panel the confirm panel belongs to, shut while the shop is shown.
                GameObject machine = Under(root.transform, "machine");
                // The machine starts shut; the second test opens it and gives the claw a clone so
                // the cancel has something to undo.
                machine.SetActive(false);
                Machine = machine.AddComponent<ClawMachinePanelHandler>();
                Machine.prizeBin = machine.AddComponent<ClawMachinePrizeBin>();
                Machine.claw = machine.AddComponent<ClawMachineClaw>();
                Machine.claw.exitClaw = Under(machine.transform, "exit").transform;
                Set(Confirm, "panelHandler", Machine);
                // The shop's open tab, with no currency of its own to check.
                tab = new GameObject("tab");
                var tabHandler = tab.AddComponent<CollectablesTabHandler>();
                tabHandler.toggle = tab.AddComponent<Toggle>();
                tabHandler.toggle.isOn = true;
                tab.AddComponent<ShopTabHandler>();
                // Activating the holder last starts the handler with the whole scene in place.
                holder.SetActive(true);
            }

            public void Dispose()
            {
                Object.DestroyImmediate(tab);
                Object.DestroyImmediate(root);
            }
        }

        [Fact]
        public void APricedPurchaseOpensWithItsPriceAndAConfirmClosesThePanelAndBuysWithTheMainCurrency()
        {
            using var scene = new ConfirmScene();
            using var errors = new Faults();
            var bought = new List<int>();
            // Arguments are the tab name "Shop Tab", main currency "Pecks", no second currency, a
            // price of 25, and bought.Add as the confirm callback.
            scene.Confirm.OpenPanel("Shop Tab", "Pecks", null, 25, bought.Add);
            Assert.True(scene.Confirm.IsOpen());
            // The price appears after a newline, followed by a TextMeshPro sprite tag named after
            // the main currency.
            Assert.Equal("Are you sure you would like to buy for \n25 <sprite name=Pecks>", scene.Texts[0].text);
            // With no second currency, the slot holding button 1 stays hidden.
            Assert.False(scene.Buttons[1].transform.parent.gameObject.activeSelf);
            // After two frames, the block holding the first text is active.
            EngineLoop.Run(2);
            Assert.True(scene.Texts[0].transform.parent.parent.parent.gameObject.activeSelf);

            // The confirm reports 1 straight away; the panel needs a few more frames to close.
            scene.Buttons[0].onClick.Invoke();
            Assert.Equal(new[] { 1 }, bought);
            EngineLoop.Run(4);
            Assert.False(scene.Confirm.IsOpen());
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }

        [Fact]
        public void AFreeCostIsRefusedAndACancelClosesTheClawAndForgetsThePurchase()
        {
            using var scene = new ConfirmScene();
            var answers = new List<int>();
            // A cost of 0 is refused. The panel stays closed, and since answers later holds only
            // the cancel's 0, neither callback fired here.
            scene.Confirm.OpenPanel("Shop Tab", "Pecks", null, 0, answers.Add, answers.Add);
            Assert.False(scene.Confirm.IsOpen());

            scene.Machine.gameObject.SetActive(true);
            scene.Machine.claw.clone = new GameObject("clone");
            // A second currency, "Feathers", is given, so the slot holding button 1 is shown.
            scene.Confirm.OpenPanel("Shop Tab", "Pecks", "Feathers", 5, answers.Add, answers.Add);
            Assert.True(scene.Buttons[1].transform.parent.gameObject.activeSelf);
            scene.Buttons[2].onClick.Invoke();
            Assert.Equal(new[] { 0 }, answers);
            // The cached currency is cleared at once, before the panel finishes closing.
            Assert.Null(Get(scene.Confirm, "cachedCurrencyType"));
            EngineLoop.Run(4);
            Assert.False(scene.Confirm.IsOpen());
            Assert.False(scene.Machine.gameObject.activeSelf);
            Assert.False(scene.Machine.claw.exitClaw.gameObject.activeSelf);
            // A destroyed Unity object compares equal to null through UnityEngine.Object's
            // overloaded == even while the C# reference remains. That is why this assertion uses
            // == rather than Assert.Null.
            Assert.True(scene.Machine.claw.clone == null);
        }
    }
}
