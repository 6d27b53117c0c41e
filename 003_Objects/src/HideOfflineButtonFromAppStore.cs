/*
 * Component holding Inspector-set arrays of buttons to hide and show, plus two timestamps.
 */
using UnityEngine;

public class HideOfflineButtonFromAppStore : MonoBehaviour
{
    public GameObject[] hideButtons;
    public GameObject[] showButtons;
    public long hideAfterTimestamp;
    public long timestamp;

    void Start()
    {
    }
}
