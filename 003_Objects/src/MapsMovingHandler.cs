using UnityEngine;

public class MapsMovingHandler : MonoBehaviour
{
    [SerializeField] private MapSelectionScrollHandler SelectionHandler;

    /// <summary>
    /// Called when the turn animation ends; a non-zero int means it turned left.
    /// </summary>
    public void StopMoving(int left)
    {
        SelectionHandler.FinishedMoving(left != 0);
    }
}
