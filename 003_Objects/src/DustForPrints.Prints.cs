using System.Collections;
using UnityEngine;

public partial class DustForPrints
{
    /// <summary>Seconds the prints take to come up under the dust.</summary>
    private const float PrintsRevealTime = 1f;

    /// <summary>The dusted prints come up: they fade in over the reveal time.</summary>
    private IEnumerator PrintsMovement()
    {
        CanvasGroup group = prints.GetComponent<CanvasGroup>();
        if (group == null)
            group = prints.gameObject.AddComponent<CanvasGroup>();
        prints.gameObject.SetActive(true);
        for (float t = 0f; t < PrintsRevealTime; t += Time.deltaTime)
        {
            group.alpha = t / PrintsRevealTime;
            yield return null;
        }
        group.alpha = 1f;
        // The prints shown, the task is done.
        CompleteTask();
    }

    /// <summary>Whether the three points turn counter-clockwise (c lies left of the line from a to b).</summary>
    private static bool CCW(Vector2 a, Vector2 b, Vector2 c) =>
        (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x) > 0f;
}
