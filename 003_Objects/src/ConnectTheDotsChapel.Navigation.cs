using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// The chapel's path: the lines it needs (set as the dots are reached), the keyboard's walk over the
/// dots (from the one in use), which dots can be pressed, and the end of a round.
/// </summary>
public partial class ConnectTheDotsChapel
{
    /// <summary>How long a finished round shows before it is checked.</summary>
    private const float RESET_DELAY = 1f;

    /// <summary>The dot the keyboard moves from.</summary>
    private GameObject CurrentInteractableElement;

    /// <summary>Whether the player walks the dots with the keyboard.</summary>
    private bool KeyboardNavigation => InputDeviceManager.DeviceType == InputDevice.KeyboardMouse && CurrentInteractableElement != null;

    private void AddNecessaryLine(int index)
    {
        if (index >= 0 && index < necessaryLines.Length && index < lines.Length)
            necessaryLines[index] = lines[index];
    }

    private void RemoveNecessaryLine(int index)
    {
        if (index >= 0 && index < necessaryLines.Length)
            necessaryLines[index] = null;
    }

    /// <summary>The dot of that index in the other groups can't be pressed any more.</summary>
    private void RemoveSibling(int index)
    {
        foreach (DotGroup group in dotGroups)
        {
            if (group == currentGroup || group.dotButtons == null || index < 0 || index >= group.dotButtons.Length)
                continue;
            group.dotButtons[index].interactable = false;
        }
    }

    /// <summary>Every group's dots can be pressed (or not).</summary>
    private void EnableDotsInChapel(bool enable)
    {
        foreach (DotGroup group in dotGroups)
        {
            if (group.dotButtons == null)
                continue;
            foreach (var button in group.dotButtons)
                if (button != null) button.interactable = enable;
        }
    }

    /// <summary>After a moment the round ends: won when every needed line is drawn, else it starts again.</summary>
    private IEnumerator DelayResetTask()
    {
        yield return new WaitForSeconds(RESET_DELAY);
        if (necessaryLines.All(line => line != null))
        {
            completed = true;
            CompleteTask();
        }
        else
        {
            ResetTask(false);
        }
    }
}
