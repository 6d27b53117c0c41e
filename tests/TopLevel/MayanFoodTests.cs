/*
 * Checks food pickup in the Mayan area. The hero, tagged Player and given a collider and a
 * gravity-free Rigidbody2D, overlaps each trigger food spawned at its position. Taking the first
 * food destroys it, puts the collector in FoodCarried, and gives it PlayerID 2 for slot 1, with no
 * change to HeistCount. Food 3 at spot 0 moves HeistCount from 10 to 19 and sets RoomOrder to 10,
 * while food 4 at the same spot is taken without changing the count. The shared App state is reset
 * in finally.
 */
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class MayanFoodTests
    {
        /// <summary>
        /// Food is a trigger, so an overlap raises trigger messages instead of blocking; the hero's
        /// Rigidbody2D lets those messages fire.
        /// </summary>
        static MayanFood Food(int position, int food)
        {
            var go = new GameObject("food");
            go.AddComponent<BoxCollider2D>().isTrigger = true;
            var mayanFood = go.AddComponent<MayanFood>();
            mayanFood.positionIndex = position;
            mayanFood.foodIndex = food;
            return mayanFood;
        }

        [Fact]
        public void TheHeroWalkingOntoFoodCarriesItAndTheHeistFoodSkipsToTheLastHeistOnlyInItsPart()
        {
            var hero = new GameObject("hero") { tag = "Player" };
            hero.AddComponent<BoxCollider2D>();
            // With zero gravity the hero stays where the food spawns, so each Food call overlaps
            // it.
            hero.AddComponent<Rigidbody2D>().gravityScale = 0f;
            var carrier = hero.AddComponent<MayanFoodCollector>();
            App.MasterHandler.LocalPlayable.PlayerHeroObject = hero.transform;
            App.GameState.PlayerHeroSlot = 1;
            App.GameState.HeistCount = 10;
            var early = Food(2, 3);
            try
            {
                // The short wait gives physics time to register the overlap.
                Frames.Wait(0.1f);
                Assert.True(early == null);
                Assert.Equal(MayanFoodCollector.PlayerState.FoodCarried, carrier.State);
                Assert.Equal(2, carrier.PlayerID);
                Assert.Equal(10, App.GameState.HeistCount);

                // Food 3 at spot 0 (index 9) ends the early heists; index 12 only the later ones.
                var heist = Food(0, 3);
                Frames.Wait(0.1f);
                Assert.Equal(19, App.GameState.HeistCount);
                Assert.Equal(10, App.GameState.RoomOrder);
                Assert.Equal(2, carrier.PlayerID);
                // The count is set back to 10 so that the next pickup starts from the same value.
                App.GameState.HeistCount = 10;
                var late = Food(0, 4);
                Frames.Wait(0.1f);
                Assert.True(late == null);
                Assert.Equal(10, App.GameState.HeistCount);
            }
            finally
            {
                Object.DestroyImmediate(hero);
                App.MasterHandler.LocalPlayable.PlayerHeroObject = null;
                // The chained assignment sets all three fields to 0.
                App.GameState.PlayerHeroSlot = App.GameState.HeistCount = App.GameState.RoomOrder = 0;
                App.GameState.PlayerMetEncounter = false;
            }
        }
    }
}
