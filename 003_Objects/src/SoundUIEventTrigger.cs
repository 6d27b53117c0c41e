/*
 * An EventTrigger holding a serialized click sound choice; when destroyed it stops the
 * UISoundManager sound source.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SoundUIEventTrigger : EventTrigger
{
    [SeparatorAttribute("SoundUIEventTrigger", true)]
    [SerializeField] private ESoundUI clickedSound;

    private void Awake()
    {
        
    }

    private void OnDestroy()
    {
        UISoundManager.instance.UISoundSource.Stop();
    }
}
