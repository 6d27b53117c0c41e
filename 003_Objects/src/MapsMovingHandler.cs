using UnityEngine;

public class MapsMovingHandler : MonoBehaviour
{
    [SerializeField] private MapSelectionScrollHandler SelectionHandler;

    /// <summary>
    /// The int is passed straight through as the turn direction.
    /// </summary>
    public void StopMoving(int left)
    {
        SelectionHandler.OnTurnButtonClicked(left);
    }
}
