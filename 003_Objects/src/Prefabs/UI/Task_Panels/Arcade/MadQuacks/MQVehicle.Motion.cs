using UnityEngine;

namespace Prefabs.UI.Task_Panels.Arcade.MadQuacks;

/// <summary>
/// A vehicle's run across the board: started from its spawn point, driven each physics step until
/// it has crossed the middle and reached the far edge, then put away.
/// </summary>
public partial class MQVehicle
{
    /// <summary>The spawn lane this vehicle enters by.</summary>
    public int spawnPositionIndex;

    /// <summary>Set when the vehicle hit the player on this run.</summary>
    public bool ranIntoPlayer;

    private Vector3 startPosition;
    private bool running;
    private bool stopped;
    private bool passedMidpoint;

    /// <summary>Starts a run from where the vehicle stands now.</summary>
    public void Initialize()
    {
        startPosition = transform.position;
        running = true;
    }

    /// <summary>Clears the run's state so the vehicle drives again.</summary>
    public void ResetVehicle()
    {
        ranIntoPlayer = false;
        passedMidpoint = false;
        stopped = false;
    }

    /// <summary>Freezes the vehicle where it is (the player died).</summary>
    public void StopMovement() => stopped = true;

    public void DeactivateVehicle() => Deactivate();

    private bool IsActive() => running && !stopped && gameObject.activeSelf;

    private void MoveVehicle() => UpdateMovement();

    // Notes when the vehicle has crossed the board's middle in its direction of travel.
    private void CheckForMidpoint()
    {
        float _x = transform.localPosition.x;
        if ((direction.x >= 0f && _x >= 0f) || (direction.x < 0f && _x <= 0f))
            passedMidpoint = true;
    }

    // Past the middle and out at the far edge of the board.
    private bool IsMaxTravelDistanceReached()
    {
        float _x = transform.localPosition.x;
        return passedMidpoint && (_x >= MadQuacks_IO.mapEdgesX.max || _x <= MadQuacks_IO.mapEdgesX.min);
    }

    private void Deactivate()
    {
        running = false;
        gameObject.SetActive(false);
    }

    private void ResetToStartPosition() => transform.position = startPosition;
}
