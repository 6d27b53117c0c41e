using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sarcophagus panel: opening swaps the closed door image for the open one.
/// </summary>
public class OpenSarcophagus : Prefabs.UI.Task_Panels.Common.TaskPanel
{
    [SerializeField] private Image door;
    [SerializeField] private Image openDoor;
    [SerializeField] private AudioClip openDoorSfx;

    protected override void OnEnable()
    {
        // The base OnEnable is not called here, and only the door sound is set up.
        audioSource.clip = openDoorSfx;
    }

    public void OpenDoor()
    {
        door.gameObject.SetActive(false);
        openDoor.gameObject.SetActive(true);
        // The door creaks open; a moment later the task is done.
        audioSource.Play();
        StartCoroutine(Done(1f));
    }
}
