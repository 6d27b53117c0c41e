using System.Collections.Generic;
using System.Linq;
using Handlers.MenuSceneHandlers;
using UnityEngine;
using Xunit;
using Sort = Handlers.MenuSceneHandlers.RoomsListHandler.Sort;

namespace Tests.Handlers
{
    public class RoomsListHandlerTests
    {
        [Fact]
        public void AColumnSortsTheRowsOnScreenDescendingFirstThenTheOtherWayAtEachPick()
        {
            var list = UIParts.Prefab<RoomsListHandler>("Rooms List");
            list.emptySprite = new Sprite();
            list.ascendingArrowSprite = new Sprite();
            list.descendingArrowSprite = new Sprite();
            list.roomHandlers = new List<RoomPrefabHandler>();
            foreach (var (name, mode) in new[] { ("bea", "Classic"), ("cal", "Draft"), ("ann", "Hide") })
            {
                var row = UIParts.Prefab<RoomPrefabHandler>(name);
                row.transform.SetParent(list.roomsContainer);
                row.nameText.text = name;
                row.modeText.text = mode;
                list.roomHandlers.Add(row);
            }
            string[] OnScreen() => Enumerable.Range(0, 3).Select(i => list.roomsContainer.GetChild(i).name).ToArray();

            list.ChangeSortingType((int)Sort.Name);
            Assert.Equal(new[] { "cal", "bea", "ann" }, OnScreen());
            Assert.Same(list.descendingArrowSprite, list.nameImage.sprite);

            list.ChangeSortingType((int)Sort.Name);
            Assert.Equal(new[] { "ann", "bea", "cal" }, OnScreen());
            Assert.Same(list.ascendingArrowSprite, list.nameImage.sprite);

            list.ChangeSortingType((int)Sort.Gamemode);
            Assert.Equal(new[] { "ann", "cal", "bea" }, OnScreen());
            Assert.Same(list.emptySprite, list.nameImage.sprite);
            Assert.Same(list.descendingArrowSprite, list.gamemodeImage.sprite);
        }
    }
}
