using UnityEngine;

/// <summary>The Eagleton claw machine's own sounds: the one played when a prize is caught.</summary>
public class EagletonClawMachine_Audio : MonoBehaviour
{
    public AudioSource victimGetSound;
}
