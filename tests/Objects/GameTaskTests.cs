/*
 * Checks GameTask's alternate assignment over three object/panel pairs whose objects start
 * inactive. Assigning picks one pair, activates its object and takes that object and panel as the
 * task's own. Unassigning clears the task object, hides the chosen object and shows its panel, and
 * it reactivates the other pairs' objects while hiding their panels.
 */
using System.Collections.Generic;
using Handlers.GameHandlers.TaskHandlers;
using Objects;
using UnityEngine;
using Xunit;

namespace Tests.Objects
{
    public class GameTaskTests
    {
        [Fact]
        public void AssigningAnAlternateShowsAndTakesItUnassigningHidesItAndRestoresTheOthers()
        {
            var pairs = new List<GameTask.TaskPair>();
            for (int i = 0; i < 3; i++)
            {
                var obj = new GameObject("object" + i).AddComponent<TaskObjectHandler>();
                obj.gameObject.SetActive(false);
                pairs.Add(new GameTask.TaskPair { objectHandler = obj, panelHandler = new GameObject("panel" + i).AddComponent<TaskPanelHandler>() });
            }
            var task = new GameTask { alternateObjects = pairs };

            task.AssignAlternateTasks();
            // The test does not fix which pair gets picked, so the chosen pair is found by
            // matching taskObject.
            GameTask.TaskPair chosen = pairs.Find(p => p.objectHandler == task.taskObject);
            Assert.True(chosen.objectHandler.gameObject.activeSelf);
            Assert.Same(chosen.panelHandler, task.taskPanel);
            Assert.True(task.IsTaskActive());

            task.UnAssignAlternateTasks();
            Assert.Null(task.taskObject);
            Assert.False(chosen.objectHandler.gameObject.activeSelf);
            Assert.True(chosen.panelHandler.gameObject.activeSelf);
            foreach (var other in pairs.FindAll(p => p.objectHandler != chosen.objectHandler))
            {
                Assert.True(other.objectHandler.gameObject.activeSelf);
                Assert.False(other.panelHandler.gameObject.activeSelf);
            }
        }
    }
}
