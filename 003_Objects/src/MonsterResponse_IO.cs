using UnityEngine;

/// <summary>The monster's responses in a panel: while it plays its greeting, no other sound of it plays.</summary>
public class MonsterResponse_IO : MonoBehaviour
{
    [SerializeField] private Animator animator;
    [SerializeField] private string greetStateName = "Greet";

    /// <summary>Whether a monster is playing its greeting now.</summary>
    public static bool InGreetAnim { get; private set; }

    private void Update() => InGreetAnim = animator != null && animator.GetCurrentAnimatorStateInfo(0).IsName(greetStateName);

    private void OnDisable() => InGreetAnim = false;
}
