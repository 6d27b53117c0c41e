using TMPro;
using UnityEngine;

/// <summary>The overlay shown to those watching a cast of the match: the room's text.</summary>
public class PostCasting : MonoBehaviour
{
    [SerializeField] private TMP_Text roomText;

    /// <summary>The overlay in the scene (null while there is none).</summary>
    public static PostCasting Instance { get; private set; }

    private void Awake() => Instance = this;

    private void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    public void SetRoomText(string text)
    {
        if (roomText != null)
            roomText.text = text;
    }
}
