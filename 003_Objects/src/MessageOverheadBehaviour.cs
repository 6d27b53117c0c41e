using TMPro;
using UnityEngine;

/// <summary>The message shown over a player's head; while broadcasts are blocked, none is shown.</summary>
public class MessageOverheadBehaviour : MonoBehaviour
{
    [SerializeField] private TMP_Text label;

    public bool BlockBroadcasts;

    public string CurrentMessage { get; private set; }

    public void Message(string text)
    {
        if (BlockBroadcasts)
            return;
        CurrentMessage = text;
        if (label == null)
            label = GetComponentInChildren<TMP_Text>(true);
        if (label != null)
        {
            label.text = text;
            label.gameObject.SetActive(true);
        }
    }
}
