using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using TMPro;
using UnityEngine;

public static partial class Utils
{
    /// <summary>
    /// Shows the message (a bold title over its body) on the canvas group; highlight writes the
    /// title in red, withSound plays the message sound, keep leaves a shown message in place (the
    /// new one is dropped); broadcast marks a message every player gets (each group is passed apart).
    /// </summary>
    public static void SendCustomMessage(string title, string body, CanvasGroup group, bool highlight, bool withSound, bool keep, bool broadcast)
    {
        if (group == null) return;
        Transform existing = group.transform.Find("Custom Message");
        if (existing != null && existing.gameObject.activeSelf && keep) return;
        var text = existing != null ? existing.GetComponent<TextMeshProUGUI>() : null;
        if (text == null)
        {
            var message = new GameObject("Custom Message");
            message.transform.SetParent(group.transform, false);
            text = message.AddComponent<TextMeshProUGUI>();
        }
        text.gameObject.SetActive(true);
        text.text = "<b>" + (highlight ? AddColourToText(title, Color.red) : title) + "</b>\n" + body;
        group.alpha = 1f;
        if (withSound) AudioManager.Instance.PlaySound("message");
    }

    /// <summary>The text in the colour, as rich text.</summary>
    public static string AddColourToText(string text, Color colour) => "<color=#" + ColorUtility.ToHtmlStringRGB(colour) + ">" + text + "</color>";

    /// <summary>The player's shown name in the colour.</summary>
    public static string AddColourToText(PlayerNameTextRefs name, Color colour) =>
        AddColourToText(name != null && name.NameText != null ? name.NameText.text : string.Empty, colour);

    /// <summary>The player id of the player with that user id (the id as given when no player has it).</summary>
    public static string ConvertPlayerUserIDToID(string userId) =>
        userId != null && PlayableEntity.TryGetEntity(userId, out PlayableEntity entity) ? entity.PlayerId : userId;
}
