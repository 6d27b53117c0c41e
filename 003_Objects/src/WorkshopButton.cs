using UnityEngine;
using UnityEngine.UI;

/// <summary>The workshop's entrance button, which the offline menu closes.</summary>
public class WorkshopButton : MonoBehaviour
{
    public void DisableWorkshopEntrance()
    {
        if (TryGetComponent(out Button button)) button.interactable = false;
    }
}
