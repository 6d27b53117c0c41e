using UnityEngine;

/// <summary>The temple's main door: the players escape through it once the idol is swapped.</summary>
public class MainDoor : MonoBehaviour
{
    [SerializeField] private Animator animator;

    /// <summary>The door was opened for the escape.</summary>
    public bool Escaped { get; private set; }

    /// <summary>Opens the door for the escape (its animator's "Escaped" trigger).</summary>
    public void DoorExitEscaped()
    {
        Escaped = true;
        if (animator != null)
            animator.SetTrigger("Escaped");
    }
}
