using System.Collections;
using System.Collections.Generic;
using UI.Settings.Utils;
using UnityEngine;
using UnityEngine.UI;

public partial class SettingsGamepadNavigator
{
    /// <summary>
    /// After a frame (once the gameplay rows are laid out), the gameplay settings' active selectables
    /// (the misc ones, then the video ones, then the default button) lead up and down to one another.
    /// </summary>
    private IEnumerator GameplaySettingsNavigationCor()
    {
        yield return null;
        List<Selectable> items = new List<Selectable>();
        if (miscContent != null)
            items.AddRange(miscContent.GetComponentsInChildren<Selectable>());
        if (videoContent != null)
            items.AddRange(videoContent.GetComponentsInChildren<Selectable>());
        if (gameplayDefault != null)
            items.Add(gameplayDefault);
        NavigationPolicy.Build(this).ManageVertically(items.FindAll(item => item.gameObject.activeInHierarchy).ToArray(), WrapModeEnum.Wrap);
    }

    /// <summary>After a frame, the player row at that place in the players' list is selected.</summary>
    private IEnumerator SelectFirstPlayerAfterDelay(int index)
    {
        yield return null;
        int place = 0;
        foreach (Transform child in playersContent)
        {
            Objects.UI.PlayerRow row = child.GetComponent<Objects.UI.PlayerRow>();
            if (row == null || !child.gameObject.activeInHierarchy)
                continue;
            if (place++ == index)
            {
                Selectable selectable = row.GetComponent<Selectable>();
                if (selectable != null)
                    selectable.Select();
                yield break;
            }
        }
    }
}
