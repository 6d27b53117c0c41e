using System;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class Conversation
{
    /// <summary>The button runs the action when clicked (the one action: listeners of an earlier opening go).</summary>
    private static void AttachListener(Button button, UnityAction action)
    {
        if (button == null)
            return;
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(action);
    }

    /// <summary>The call ends: the static stops, and the messages and the response bubbles go.</summary>
    public void EndCall()
    {
        if (staticNoise != null)
            staticNoise.Stop();
        DisableAllMessages();
        foreach (var responseObject in responseObjects)
            responseObject.SetActive(false);
        responses.SetActive(false);
    }
}
