using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>Small UI animations.</summary>
public static class UITools
{
    /// <summary>The label shows ".", "..", "..." in turn (a third of a second each) for as long as it shows an ellipsis.</summary>
    public static IEnumerator DoElipsesNEW(TMP_Text label)
    {
        int dots = 3;
        while (label != null && label.text.Trim('.').Length == 0)
        {
            label.text = new string('.', dots);
            dots = dots % 3 + 1;
            yield return new WaitForSeconds(1f / 3f);
        }
    }
}
