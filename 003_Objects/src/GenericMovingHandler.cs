/*
 * Passes StopMoving's int argument on to the selection handler's HideMovingAndSetSelection.
 */
using UnityEngine;

public class GenericMovingHandler : MonoBehaviour
{
    [SerializeField] GenericSelectionHandler SelectionHandler;

	public void StopMoving(int left) => SelectionHandler.HideMovingAndSetSelection(left);
}
