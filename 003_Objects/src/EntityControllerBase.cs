/*
 * Base for game entities that tracks an id, the current and previous room, and on-screen
 * visibility, leaving type, subtype and visibility sample points to subclasses. A room change is
 * accepted only for names in the map's current room list. A local entity also moves the map and
 * raises a local room changed event. Visibility changes are pushed to subscribers of
 * OnVisibilityOnScreenChanged.
 */
using System;
using UnityEngine;

public abstract partial class EntityControllerBase : Handlers.GameHandlers.PlayerHandlers.PlayableMonoBehaviour
{
    public string id;

    public string Id => id;

    /// <summary>
    /// Returns false and ignores assignment unless a subclass overrides it.
    /// </summary>
    public virtual bool IsLocal
    {
        get => false;
        set { }
    }
    protected bool isOnScreenThisFrame = false;
    
    private Action<EntityControllerBase, bool> onVisibilityOnScreenChanged;
        
    public event Action<EntityControllerBase, bool> OnVisibilityOnScreenChanged
    {
        add
        {
            // A new subscriber assumes the entity is off screen; it gets an immediate callback if
            // this differs from the current state.
            bool currentValue = false;
            onVisibilityOnScreenChanged += value;

            if (currentValue != isOnScreenThisFrame)
                value.Invoke(this, isOnScreenThisFrame);
        }
        remove => onVisibilityOnScreenChanged -= value;
    }
        
    protected string previousRoom;
    protected string currentRoom;

    public void SetRoom(string _newRoom)
    {
        Map map = Handlers.GameHandlers.MapHandler.Instance.GetMap();
        // Captured before SetCurrentRoom overwrites currentRoom, so previousRoom gets the room
        // actually left.
        string lastRoom = currentRoom;

        // An unknown room leaves everything unchanged; re-entering the same room still writes
        // currentRoom but skips the rest.
        if (!SetCurrentRoom(_newRoom) || lastRoom == _newRoom)
            return;

        previousRoom = lastRoom;

        if (IsLocal)
        {
            map.SetRoom(_newRoom);
            Handlers.GameHandlers.EventHandler.RaiseEvent<Handlers.GameHandlers.ILocalRoomChangedEvent>(_newRoom);
        }
    }
    
    public bool SetCurrentRoom(string _room)
    {
        if (!Handlers.GameHandlers.MapHandler.Instance.GetMap().currentRoomNames.Contains(_room)) 
            return false;

        currentRoom = _room;
        return true;
    }

    public abstract EEntityType GetEntityType();

    public abstract byte GetEntitySubType();

    public virtual string GetCurrentRoom()
    {
        return currentRoom;
    }

    public bool IsSelf(Handlers.GameHandlers.PlayerHandlers.PlayableEntity otherEntity)
    {
        return GetInstanceID() == otherEntity.GetInstanceID();
    }
        
    public void SetVisibilityOnScreen(bool _visible)
    {
        // Subscribers run before the field updates, so IsVisibleOnScreen called inside a handler
        // still returns the old state.
        onVisibilityOnScreenChanged?.Invoke(this, _visible);
        isOnScreenThisFrame = _visible;
    }
        
    public bool IsVisibleOnScreen()
    {
        return isOnScreenThisFrame;
    }

    public abstract Vector2[] GetVisibilityOnScreenPoints();

    public virtual void SetInvestigatedIcon(PlayerStatusEffectIconData.EPlayerStatusEffectIcons roleNameIcon, bool active,
        bool skipInvestigateSet)
    {
    }
}
