using Managers;
using UnityEngine;

/// <summary>The toast's sender and how its message's translation went.</summary>
public partial class ChatToastHandler
{
    public ChatManager.ChatTranslationType translationType;

    /// <summary>The user id of the message's sender.</summary>
    public string GetUID { get; private set; }

    /// <summary>Shows the sender's picture (when there is one) and the message.</summary>
    public void InitializedMessage(Sprite senderImage, string userId, string message)
    {
        GetUID = userId;
        if (senderImage != null)
            card.sprite = senderImage;
        Initialize(userId, message, translationType);
    }

    /// <summary>The toast's time is up: it goes away.</summary>
    public void HandleTimeout() => DestroyObject();
}
