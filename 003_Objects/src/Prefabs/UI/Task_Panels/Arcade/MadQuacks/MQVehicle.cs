/*
 * A moving object that reports hits through OnVehicleEvent, tagged with its vehicleID. On each
 * physics step while active, it moves, runs its midpoint check, and on reaching its maximum travel
 * distance raises HitMapEdge and then deactivates. While inactive, it is put back at its start
 * position every step. A collision with the assigned playerCollider raises HitPlayer and
 * deactivates it.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Arcade.MadQuacks;

public partial class MQVehicle : MQMovingObject
{
    public delegate void VehicleEvent(VehicleEvents vehicleEvent, byte vehicleID);

    public enum VehicleEvents
    {
        HitPlayer,
        HitMapEdge
    }

    [Header("Vehicle Refs")]
    [SerializeField]
    protected Collider2D playerCollider;

    [SerializeField]
    protected Collider2D vehicleCollider;

    [Header("Vehicle Settings")]
    [SerializeField]
    internal byte vehicleID;

    private VehicleEvent onVehicleEvent;

    public event VehicleEvent OnVehicleEvent
    {
        add
        {
            // A handler already in the invocation list is not added twice.
            if (onVehicleEvent == null || !onVehicleEvent.GetInvocationList().Contains(value))
            {
                onVehicleEvent = (VehicleEvent)Delegate.Combine(onVehicleEvent, value);
            }
        }
        remove
        {
            onVehicleEvent = (VehicleEvent)Delegate.Remove(onVehicleEvent, value);
        }
    }

    protected override void FixedUpdate()
    {
        if (IsActive())
        {
            MoveVehicle();
            CheckForMidpoint();
            if (IsMaxTravelDistanceReached())
            {
                onVehicleEvent?.Invoke(VehicleEvents.HitMapEdge, vehicleID);
                Deactivate();
            }
        }
        else
        {
            ResetToStartPosition();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Only the one collider set in playerCollider counts as a player hit; other collisions do
        // nothing.
        if (collision.collider == playerCollider)
        {
            onVehicleEvent?.Invoke(VehicleEvents.HitPlayer, vehicleID);
            Deactivate();
        }
    }

    public void SetID(byte vehicleID_)
    {
        vehicleID = vehicleID_;
    }

    public Collider2D GetCollider()
    {
        return vehicleCollider;
    }
}
