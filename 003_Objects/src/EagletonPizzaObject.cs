/*
 * Tracks whether the local player stands in this object's trigger. On an interact press, while the
 * current room is opposite the active magnet's room for its pathing position, it removes the
 * object if ObjectCanBeCollected allows. Other code can set the collected flag and read the
 * garbage and pathing references.
 */
using System;
using DarkTonic.MasterAudio;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using TMPro;
using UnityEngine.Events;

public class EagletonPizzaObject : MonoBehaviour
{
    [SerializeField] private PathingObject pathingObject;
    [SerializeField] private PathingObject.GarbageObject garbageObject;
    [SerializeField] private Collider2D interactable;
    private bool collected;
    private bool inRange = false;

    private void Update()
    {
        bool interacted = Handlers.GameHandlers.PatternManagerHandler.IsCurrentRoomOppositeRoomToActiveMagnet(pathingObject.GetPositionIndex()) && EntityManager.Instance.GetLocalPlayer().IsInteractButtonDown();

        if (inRange && interacted && ObjectCanBeCollected()) 
        {
            // With a pathing object, removal goes through PathingHandler and marks the object
            // collected; otherwise only this GameObject is destroyed.
            if (pathingObject) 
            {
                collected = true;
                Handlers.GameHandlers.PathingHandler.Instance.DestroyObject(pathingObject);
            } 
            else 
                UnityEngine.Object.Destroy(gameObject);
        }      
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<PlayableEntity>() is { IsLocal: true })
            inRange = true;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Any collider leaving clears the flag, not only the local player's.
        inRange = false;
    }

    private bool ObjectCanBeCollected()
    {
        return false;
    }

    public void SetCollected(bool collected)
    {
        this.collected = collected;
    }

    public PathingObject.GarbageObject GetGarbageObject()
    {
        return garbageObject;
    }

    public PathingObject GetPathingObject()
    {
        return pathingObject;
    }
}
