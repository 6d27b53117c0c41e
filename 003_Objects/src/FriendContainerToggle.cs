/*
 * Shows or hides a container on each call, choosing by its current state; the arrow turns 180
 * degrees about X while open and back to no rotation when closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendContainerToggle : MonoBehaviour
{
    [SerializeField] public GameObject containerToToggle;
    [SerializeField] public Transform arrowTransform;

    public void ToggleContainer()
    {
        if (!containerToToggle.activeSelf)
        {
            containerToToggle.SetActive(true);
            arrowTransform.rotation = Quaternion.Euler(180, 0, 0);
        }
        else
        {
            containerToToggle.SetActive(false);
            arrowTransform.rotation = Quaternion.identity;
        }
    }
}
