/*
 * Plays the GrabIngredients panel by picking up a food, then sending a left mouse press and
 * release. Dropping a food that is not in the recipe does not finish the task. Dropping the
 * recipe's foods one at a time into the fridge does.
 */
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static Tests.Fields;
using DraggableItem = Prefabs.UI.Task_Panels.Common.DraggableTaskPanel.DraggableItem;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.TopLevel
{
    public class GrabIngredientsTests
    {
        [Fact]
        public void AWrongFoodReshufflesAndTheRecipesFoodsDroppedInTheFridgeOneByOneCompleteTheTask()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<GrabIngredients>(out var go);
            // The fridge and the food bounds are made far larger than the pointer's reach, so the
            // pointer at (100, 100) lies inside both.
            var fridge = kit.Rect("fridge", go.transform, 6000, 6000);
            for (int i = 0; i < 4; i++) kit.Rect("part" + i, fridge, 10, 10); // child 3: the paper
            panel.foodSprites = Enumerable.Range(0, 10).Select(_ => new Sprite()).ToArray();
            panel.foodOutlines = Enumerable.Range(0, 12).Select(_ => new Sprite()).ToArray();
            panel.bookFoodImages = new[] { kit.Image("book0", go.transform), kit.Image("book1", go.transform) };
            panel.foods = Enumerable.Range(0, 12).Select(i => kit.Image("food" + i, go.transform)).ToArray();
            panel.foodBounds = kit.Rect("bounds", go.transform, 20000, 20000);
            panel.poofPrefab = kit.Keep(new GameObject("poof", typeof(RectTransform)));
            Set(panel, "mainFrame", fridge);
            Set(panel, "draggableItems", new[] { new DraggableItem(panel.foods[0].rectTransform, panel) });
            kit.TaskFor(go).ToggleInteract();
            // Each Drop is a pick-up followed by a press and a release on separate frames, which
            // makes one full drag-and-drop.
            void Drop(int slot)
            {
                panel.PickUpFood(panel.foods[slot].gameObject);
                InputQueue.Press("<Mouse>/leftButton");
                EngineLoop.RunFrame();
                InputQueue.Release("<Mouse>/leftButton");
                EngineLoop.RunFrame();
            }

            InputQueue.Move("<Mouse>/position", new Vector2(100f, 100f));
            // Slot 5 is dropped first as a wrong food. Slots 0 and 1 are then expected to match
            // the two book images, and food 1 stays enabled until it is dropped.
            Drop(5);
            Drop(0);
            Assert.True(panel.foods[1].enabled);
            Assert.False(go.GetComponent<Task>().IsComplete);
            Drop(1);
            Frames.Wait(0.1f);
            Assert.True(go.GetComponent<Task>().IsComplete);
            kit.NoErrors();
        }
    }
}
