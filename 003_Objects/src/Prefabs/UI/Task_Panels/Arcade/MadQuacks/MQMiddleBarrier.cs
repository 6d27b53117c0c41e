using UnityEngine;

namespace Prefabs.UI.Task_Panels.Arcade.MadQuacks;

/// <summary>A barrier in the middle of the board; floating objects don't spawn pushed past it.</summary>
public class MQMiddleBarrier : MonoBehaviour
{
    [SerializeField] private Collider2D barrierCollider;

    public Collider2D GetCollider() => barrierCollider != null ? barrierCollider : barrierCollider = GetComponent<Collider2D>();
}
