using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// How a chapel conversation ends: the other side says farewell (or goodbye), then hangs up, which
/// completes the task.
/// </summary>
public partial class ChapelConversation
{
    private const float HANG_DELAY = 2f;

    /// <summary>The call ends once the last words had their time: the task completes.</summary>
    private IEnumerator Hang()
    {
        yield return new WaitForSeconds(HANG_DELAY);
        CompleteAndClose();
    }

    /// <summary>Every question was asked: the other side says one of their farewells and hangs up.</summary>
    private IEnumerator ForceFarewell()
    {
        string farewell = allFarewells != null && allFarewells.Length > 0 ? allFarewells[Random.Range(0, allFarewells.Length)] : "...";
        yield return SayAndHang(farewell);
    }

    /// <summary>Too many questions: the other side cuts the call short with their first farewell.</summary>
    private IEnumerator ForceGoodbye()
    {
        yield return SayAndHang(allFarewells != null && allFarewells.Length > 0 ? allFarewells.First() : "...");
    }

    private IEnumerator SayAndHang(string words)
    {
        AddMessage(new ConversationIOMessage { Text = words, Delay = words.Length * 0.01f, Type = MessageType.Goodbye });
        yield return Hang();
    }
}
