using System.Linq;
using Handlers.CommonHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>A chat message's text, with its sender's name, its id and its style.</summary>
public class MessageHandler : MonoBehaviour
{
    /// <summary>A message shows at most this many characters.</summary>
    public const int CST_MAX_MESSAGE_LENGTH = 120;

    [SerializeField] private TMP_Text messageText;

    /// <summary>When the message was made (unscaled time while the game is paused).</summary>
    public float spawnTime;

    private void Awake() => spawnTime = Time.timeScale.Equals(0) ? Time.unscaledTime : Time.time;

    public string SenderName { get; private set; }
    public string MessageId { get; private set; }
    public string Style { get; private set; }
    public bool IsGhost { get; private set; }

    /// <summary>Shows the message (cut to the longest length), in italics for a ghost.</summary>
    public void SetText(string message, bool isGhost, string senderName, string messageId, string style)
    {
        SenderName = senderName;
        MessageId = messageId;
        Style = style;
        IsGhost = isGhost;
        string shown = message.Length > CST_MAX_MESSAGE_LENGTH ? message.Substring(0, CST_MAX_MESSAGE_LENGTH) : message;
        messageText.text = isGhost ? $"<i>{shown}</i>" : shown;
    }
}

/// <summary>
/// A player's chat message: its background and the sender's name and colour. A click on it opens the sender's profile
/// (the report and block rows) in the chat panel it lies in.
/// </summary>
public class UserMessageHandler : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private Image background;
    [SerializeField] private TMP_Text nameText;

    private string senderName;

    public void OnPointerClick(PointerEventData eventData)
    {
        PlayableEntity sender = PlayableEntity.PlayableEntities.Values.FirstOrDefault(player => player.DisplayName == senderName);
        ChatPanelHandler panel = GetComponentInParent<ChatPanelHandler>();
        if (sender == null || panel == null) return;
        panel.SetPanelActive(3);
        panel.SetPlayer(sender.GetPlayerInfo());
    }

    public void SetBackgroundImage(Color color)
    {
        if (background != null)
            background.color = color;
    }

    /// <summary>The sender's name, in italics for a ghost.</summary>
    public void SetNameText(string senderName, bool isGhost)
    {
        this.senderName = senderName;
        if (nameText != null)
            nameText.text = isGhost ? $"<i>{senderName}</i>" : senderName;
    }

    /// <summary>The name's colour; a ghost's name is half see-through.</summary>
    public void SetNameColour(Color color, bool isGhost)
    {
        if (nameText != null)
            nameText.color = isGhost ? new Color(color.r, color.g, color.b, color.a * 0.5f) : color;
    }
}
