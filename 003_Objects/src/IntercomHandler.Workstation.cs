using UnityEngine;

/// <summary>The intercom as a workstation: its id (2 the satellite's), its look and the message it broadcasts.</summary>
public partial class IntercomHandler
{
    [SerializeField, Tooltip("The intercom's id (2 for the satellite's)")]
    public int id;

    [SerializeField, Tooltip("The intercom's look (its picture in the notifications)")]
    public int workstationVariant;

    /// <summary>The message the intercom broadcasts.</summary>
    public string messageText = string.Empty;
}
