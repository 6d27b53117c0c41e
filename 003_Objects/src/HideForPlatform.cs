/*
 * Decides on each enable whether its own GameObject stays active, using ShouldHideButton, and logs
 * the outcome; platform flags and a time window are Inspector settings.
 */
using UnityEngine;

public class HideForPlatform : MonoBehaviour {
    [Header ("Platform")]
    [SerializeField] private bool iOS;
    [SerializeField] private bool android;
    [SerializeField] private bool mac;
    [SerializeField] private bool windows;

    [Header ("Time")]
    [SerializeField] private bool checkTime;
    [SerializeField] private long startTime;
    [SerializeField] private long endTime;
    public void OnEnable () {
        Debug.Log ("On enable");

        var b = ShouldHideButton ();
        // Deactivating here switches the object off right after enabling; OnEnable runs again on
        // the next activation.
        gameObject.SetActive(!b);
        Debug.LogError(gameObject.name + " hide: " + b );
    }
    private bool ShouldHideButton () {
        return true;
    }
}
