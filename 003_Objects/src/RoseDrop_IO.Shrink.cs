using System.Collections;
using UnityEngine;

/// <summary>The rose laid on its target: it drops with a sound and shrinks away, then the task is done.</summary>
public partial class RoseDrop_IO
{
    /// <summary>Seconds the rose takes to shrink away.</summary>
    private const float ShrinkSeconds = 0.5f;

    /// <summary>
    /// Plays a drop sound and shrinks the rose to nothing; the rose is then hidden at its own size again (taking it
    /// in as an item shows it) and the task completes.
    /// </summary>
    private IEnumerator ShrinkRoseAndComplete()
    {
        PlayDropRoseSound();
        Vector3 size = rose.transform.localScale;
        for (float time = 0f; time < ShrinkSeconds; time += Time.deltaTime)
        {
            rose.transform.localScale = Vector3.Lerp(size, Vector3.zero, time / ShrinkSeconds);
            yield return null;
        }

        rose.enabled = false;
        rose.transform.localScale = size;
        CompleteTask();
    }
}
