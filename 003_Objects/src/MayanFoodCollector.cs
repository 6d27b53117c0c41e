using UnityEngine;

/// <summary>
/// A player's part in the Mayan food run: which food spot it carries from (PlayerID, -1 for none) and its state.
/// </summary>
public class MayanFoodCollector : MonoBehaviour
{
    public enum PlayerState
    {
        Idle,
        FoodCarried,
        FoodDelivered
    }

    public int PlayerID = -1;

    public PlayerState State { get; private set; }

    public void changeState(PlayerState state)
    {
        State = state;
        if (state != PlayerState.FoodCarried)
            PlayerID = -1;
    }
}
