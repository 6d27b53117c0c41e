/*
 * Food pickup that reacts to a Player-tagged collider entering its trigger and then destroys
 * itself. When the game state's hero slot is at least 1, it flags the encounter, gives this
 * position to the local hero's MayanFoodCollector if it holds none, and may jump the heist count
 * to 19.
 */
using UnityEngine;

public partial class MayanFood : MonoBehaviour
{
    public int positionIndex;
    public int foodIndex;

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            Debug.Log($"mayan: player entered: {other.name}");
            if (App.GameState.PlayerHeroSlot >= 1)
            {
                App.GameState.PlayerMetEncounter = true;
                // PlayerID -1 marks a collector with no food; only then is it given this position
                // and set to carry food.
                if (App.MasterHandler.LocalPlayable.PlayerHeroObject.gameObject.GetComponent<MayanFoodCollector>().PlayerID == -1)
                {
                    App.MasterHandler.LocalPlayable.PlayerHeroObject.gameObject.GetComponent<MayanFoodCollector>().PlayerID = positionIndex;
                    App.MasterHandler.LocalPlayable.PlayerHeroObject.gameObject.GetComponent<MayanFoodCollector>().changeState(MayanFoodCollector.PlayerState.FoodCarried);
                }

                // foodIndex 3 at position 0, 3 or 6 gives 9, and foodIndex 4 there gives 12; the
                // matching heist-count range saves the current count to RoomOrder before setting
                // 19.
                int index = foodIndex * 3 + positionIndex % 3;
                if (index == 9 && App.GameState.HeistCount <= 14)
                {
                    App.GameState.RoomOrder = App.GameState.HeistCount;
                    App.GameState.HeistCount = 19;
                    App.GameState.PlayerMetEncounter = true;
                }
                else if (index == 12 && App.GameState.HeistCount >= 15)
                {
                    App.GameState.RoomOrder = App.GameState.HeistCount;
                    App.GameState.HeistCount = 19;
                    App.GameState.PlayerMetEncounter = true;
                }
            }

            // The food is destroyed on any Player contact, even when the hero slot check fails.
            Destroy(gameObject);
        }
    }
}
