using System.Collections;
using System.Linq;
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// A cleaning tool's scheduled clean: after a delay the stain under the tool's head is wiped away,
/// and with no stain left shown the panel's task is done. One clean is pending at a time.
/// </summary>
public class ScheduledTask : MonoBehaviour
{
    private Coroutine pending;

    /// <summary>Whether a clean is waiting for its delay.</summary>
    public bool IsPending => pending != null;

    /// <summary>After the delay (seconds) the stain under the head is cleaned; while one is pending, it stays the one.</summary>
    public void CleanAndComplete(float delay)
    {
        if (pending == null)
            pending = StartCoroutine(CleanAfter(delay));
    }

    /// <summary>The pending clean is dropped.</summary>
    public void CancelTask()
    {
        if (pending != null)
            StopCoroutine(pending);
        pending = null;
    }

    private IEnumerator CleanAfter(float delay)
    {
        yield return new WaitForSeconds(delay);
        pending = null;

        ShapeOverlapController head = GetComponentInChildren<ShapeOverlapController>();
        GameObject stain = head != null ? head.CheckCleanCompletion() : null;
        if (stain != null)
            stain.SetActive(false);

        TaskPanel panel = GetComponentInParent<TaskPanel>();
        if (panel != null && !panel.GetComponentsInChildren<StainObject>().Any())
            panel.FinishFromHelper();
    }
}
