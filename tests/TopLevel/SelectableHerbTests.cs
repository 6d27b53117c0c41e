/*
 * Checks how SelectableHerb places sprites on two slots under one shelf. The two slots are built
 * the same way and differ only in their order under the shelf, yet the test expects SetPot to fill
 * the first slot's herb image and the second slot's pot image. SetPot with null then hides the
 * pot, SetHerb sizes the herb image to twice the sprite's rect, and Select raises OnSelected
 * exactly once.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class SelectableHerbTests
    {
        /// <summary>
        /// Returns a slot parented under the shelf, handing back its herb and pot images so the
        /// caller can inspect them; creation order fixes its place among the shelf's children.
        /// </summary>
        static SelectableHerb Slot(Transform shelf, out Image herbImage, out Image potImage)
        {
            var slot = new GameObject("slot").AddComponent<SelectableHerb>();
            slot.transform.SetParent(shelf);
            // Only the herb image gets a RectTransform, because SetHerb is checked through that
            // image's sizeDelta.
            Set(slot, "herbImage", herbImage = new GameObject("herb", typeof(RectTransform)).AddComponent<Image>());
            Set(slot, "potImage", potImage = new GameObject("pot").AddComponent<Image>());
            slot.OnSelected = new UnityEvent();
            return slot;
        }

        [Fact]
        public void TheFirstSlotShowsItsPotInTheHerbImageOthersInThePotImageAndNoSpriteHidesIt()
        {
            var shelf = new GameObject("shelf").transform;
            var pot = Sprite.Create(null, new Rect(0, 0, 8, 8), Vector2.zero);
            // Built first, so first sits ahead of second among the shelf's children.
            SelectableHerb first = Slot(shelf, out Image firstHerb, out Image firstPot), second = Slot(shelf, out Image secondHerb, out Image secondPot);
            int picked = 0;
            second.OnSelected.AddListener(() => picked++);

            first.SetPot(pot);
            second.SetPot(pot);
            Assert.Same(pot, firstHerb.sprite);
            Assert.Null(firstPot.sprite);
            Assert.Same(pot, secondPot.sprite);
            Assert.Null(secondHerb.sprite);

            second.SetPot(null);
            Assert.False(secondPot.gameObject.activeSelf);

            second.SetHerb(Sprite.Create(null, new Rect(0, 0, 30, 20), Vector2.zero));
            // A 30 by 20 sprite yields a 60 by 40 size: each side is doubled.
            Assert.Equal(new Vector2(60, 40), secondHerb.rectTransform.sizeDelta);
            second.Select();
            Assert.Equal(1, picked);
            // Destroying the shelf takes both slots and their images with it.
            Object.DestroyImmediate(shelf.gameObject);
        }
    }
}
