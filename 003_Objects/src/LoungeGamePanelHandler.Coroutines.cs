using System.Collections;
using UnityEngine;

public partial class LoungeGamePanelHandler
{
    /// <summary>Opens the panel after the delay.</summary>
    public IEnumerator Open(float delay = 0f)
    {
        yield return new WaitForSeconds(delay);
        OpenPanel();
    }

    /// <summary>Closes the panel after the delay; with respectCanClose, only if it may close then.</summary>
    public IEnumerator Close(float delay = 0f, bool respectCanClose = true)
    {
        yield return new WaitForSeconds(delay);
        if (respectCanClose && !canClose)
            yield break;
        ClosePanel();
    }
}
