/*
 * Works as a trigger pickup. When a collider carrying the player controller enters it, it adds one
 * to the first task's collector-movement counter in the session stats, stops its child particle
 * system and destroys its own GameObject.
 */
using UnityEngine;
using UnityEngine.Rendering;

public partial class LitterPickup : MonoBehaviour
{
    [SerializeField] private int itemIndex;
    public int positionIndex;

    public void Init(int _positionIndex)
    {
        positionIndex = _positionIndex;
    }
    
    public void OnTriggerEnter2D(Collider2D other)
    {
        var player = other.GetComponent<Handlers.GameHandlers.PlayerHandlers.PlayerController>();
        if (player)
        {
            PrototypeScenesManager.SessionStats.taskStats[0].numberOfCollectorMouvementsInArea += 1;
            GetComponentInChildren<ParticleSystem>().Stop();
            Destroy(this.gameObject);
        }
    }
}
