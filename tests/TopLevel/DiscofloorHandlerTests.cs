/*
 * DiscofloorHandler recolours floor tiles from its colour list on enable and again every
 * timeBetweenColorChange seconds. Inactive tiles are never recoloured. Tile 2 is inactive and
 * keeps SpriteRenderer's default white. Swapping the list to blue shows that the next change waits
 * for the full 1 s interval.
 */
using System;
using UnityEngine;
using Xunit;
using static Tests.Fields;
using static Tests.Frames;

namespace Tests.TopLevel
{
    public class DiscofloorHandlerTests
    {
        [Fact]
        public void OnlyActiveTilesAreRecolouredOnEnableAndAgainEachInterval()
        {
            var holder = new GameObject("discofloor");
            holder.SetActive(false);
            var floor = holder.AddComponent<DiscofloorHandler>();
            var tiles = new SpriteRenderer[3];
            for (int i = 0; i < tiles.Length; i++) tiles[i] = new GameObject("tile" + i).AddComponent<SpriteRenderer>();
            tiles[2].gameObject.SetActive(false);
            Set(floor, "floorPieces", tiles);
            Set(floor, "colors", new[] { Color.red });
            Set(floor, "timeBetweenColorChange", 1f);
            // The tile counts are larger than the three tiles given; the test only checks that
            // some active tile takes the colour.
            Set(floor, "minNumOfTiles", 6);
            Set(floor, "maxNumOfTiles", 7);
            bool Lit(Color colour) => Array.Exists(tiles, t => t.color == colour);
            try
            {
                holder.SetActive(true);
                Assert.True(Lit(Color.red));
                Assert.Equal(Color.white, tiles[2].color);

                // Switching the list to blue makes the next recolouring visible.
                Set(floor, "colors", new[] { Color.blue });
                // At 0.9 s, short of the 1 s interval, no tile is blue; at 1.1 s some tile is.
                Wait(0.9f);
                Assert.False(Lit(Color.blue));
                Wait(0.2f);
                Assert.True(Lit(Color.blue));
                Assert.Equal(Color.white, tiles[2].color);
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(holder);
            }
        }
    }
}
