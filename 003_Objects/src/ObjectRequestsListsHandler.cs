using UnityEngine;

/// <summary>
/// Marks a container that holds the lists of requested objects; such a container shows no header of its own.
/// </summary>
public class ObjectRequestsListsHandler : MonoBehaviour
{
}
