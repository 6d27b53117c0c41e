using UnityEngine;

/// <summary>
/// The arrow over a player that points to a place it is sent to: its command and the place, the
/// arrow turning toward it each frame while a command holds.
/// </summary>
public class ArrowBehaviour : MonoBehaviour
{
    public enum ECommand
    {
        None,
        Assigned
    }

    /// <summary>The arrow's graphic (this object when none is set).</summary>
    [SerializeField] private Transform arrow;

    public ECommand Command { get; private set; }

    public Vector3 Destination { get; private set; }

    public void SetCommand(ECommand command) => Command = command;

    public void SetArrowFind(Vector3 destination) => Destination = destination;

    private void Update()
    {
        if (Command == ECommand.None)
            return;
        Transform pointer = arrow != null ? arrow : transform;
        Vector3 direction = Destination - transform.position;
        if (direction.sqrMagnitude > 0f)
            pointer.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
    }
}
