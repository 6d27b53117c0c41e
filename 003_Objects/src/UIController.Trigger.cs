using System;
using System.Collections;
using UnityEngine;

/// <summary>The actions a player triggers from the UI; DL is the one a solved forgery check triggers.</summary>
public enum TriggerActions
{
    DL
}

/// <summary>
/// The UI's side of the local player: the actions it triggers for the player, and the camera
/// shake it plays as feedback.
/// </summary>
public partial class UIController
{
    /// <summary>The local player the UI triggers actions for.</summary>
    public static readonly PlayerActions LocalPlayer = new PlayerActions();

    private ShakeController shaker;

    /// <summary>Shakes the game's camera.</summary>
    public ShakeController shakeController => shaker ??= new ShakeController(this);

    /// <summary>The actions triggered for the local player; listeners carry them out.</summary>
    public class PlayerActions
    {
        public event Action<TriggerActions> ActionTriggered;

        /// <summary>Triggers the action; false when nothing listens for it.</summary>
        public bool TryTriggerAction(TriggerActions action)
        {
            if (ActionTriggered == null)
                return false;
            ActionTriggered(action);
            return true;
        }
    }

    /// <summary>Shakes the main camera around where it stands.</summary>
    public class ShakeController
    {
        private readonly MonoBehaviour owner;
        private Coroutine shaking;
        private Transform shaken;
        private Vector3 origin;

        public ShakeController(MonoBehaviour owner) => this.owner = owner;

        /// <summary>Shakes the camera for the seconds given, up to the magnitude given away from its place.</summary>
        public void ShakeCinemachine(float duration, float magnitude)
        {
            Camera camera = Camera.main;
            if (camera == null || owner == null)
                return;
            if (shaking != null)
            {
                owner.StopCoroutine(shaking);
                shaken.localPosition = origin;
            }
            shaken = camera.transform;
            origin = shaken.localPosition;
            shaking = owner.StartCoroutine(Shake(duration, magnitude));
        }

        private IEnumerator Shake(float duration, float magnitude)
        {
            for (float t = 0f; t < duration; t += Time.deltaTime)
            {
                shaken.localPosition = origin + (Vector3)(UnityEngine.Random.insideUnitCircle * magnitude);
                yield return null;
            }
            shaken.localPosition = origin;
            shaking = null;
        }
    }
}
