using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists of ready-made phrases by key (the nickname words...): a message is one phrase of its list, picked at random.
/// </summary>
public class PolishedTextSaid : Singleton<PolishedTextSaid>
{
    [System.Serializable]
    public class MessageList
    {
        public string key;
        public List<string> messages = new();
    }

    [SerializeField]
    private List<MessageList> messageLists = new()
    {
        new MessageList { key = "Nickname_Adjectives", messages = new() { "Brave", "Sneaky", "Fluffy", "Honking", "Mighty", "Quiet", "Speedy", "Curious" } },
        new MessageList { key = "Nickname_Nouns", messages = new() { "Goose", "Duck", "Gander", "Gosling", "Swan", "Pigeon", "Falcon", "Heron" } },
    };

    /// <summary>Same as Instance, as the callers write it.</summary>
    public new static PolishedTextSaid instance => Instance;

    /// <summary>A random phrase of the key's list; the key itself when it has no phrases.</summary>
    public string GetMessage(string key)
    {
        MessageList list = messageLists.Find(l => l.key == key);
        if (list == null || list.messages.Count == 0)
            return key;

        return list.messages[Random.Range(0, list.messages.Count)];
    }
}
