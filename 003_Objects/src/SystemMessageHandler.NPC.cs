using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>A system message of an NPC chat: its NPC, its metadata, its optional button and text holder.</summary>
public partial class SystemMessageHandler
{
    [SerializeField] private Button actionButton;
    [SerializeField] private GameObject textHolder;

    public NPC encounteredNPC;

    public string ChatId { get; private set; }

    public string Sender { get; private set; }

    /// <summary>Whether the message is shown as the player's own.</summary>
    public bool IsMe { get; private set; }

    /// <summary>The chat container (tab) the message is in.</summary>
    public int Container { get; private set; }

    public void SetMekName(bool isMe) => IsMe = isMe;

    public void SetContainer(int container) => Container = container;

    public void MetadataSetup(string chatId, string sender)
    {
        ChatId = chatId;
        Sender = sender;
    }

    /// <summary>Shows the message's button, which runs the action.</summary>
    public void SetupButton(UnityAction action)
    {
        if (actionButton == null)
            return;
        actionButton.gameObject.SetActive(true);
        actionButton.onClick.RemoveAllListeners();
        if (action != null)
            actionButton.onClick.AddListener(action);
    }

    public void EnableTextHolder()
    {
        if (textHolder != null)
            textHolder.SetActive(true);
    }
}
