using UnityEngine;
using UnityEngine.UI;

/// <summary>The machine's ticket switch: selecting the ticket puts the gamepad's selection on it.</summary>
public class GachaTicketSwitchout : MonoBehaviour
{
    [SerializeField] private Selectable ticket;

    public void SelectTicket()
    {
        if (ticket != null)
            ticket.Select();
    }
}
