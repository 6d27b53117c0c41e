using UnityEngine;

/// <summary>Switches the machines' tickets: the ticket taken last.</summary>
public class TicketingSwitcher : MonoBehaviour
{
    public TicketSO _latestSO;
}

/// <summary>A claw machine ticket: its name.</summary>
[CreateAssetMenu(menuName = "Claw Machine/Ticket")]
public class TicketSO : ScriptableObject
{
    public string ticketName;
}
