using System.Collections;
using UnityEngine;

public partial class SpotTheDifferences_IO
{
    /// <summary>Adds differences (distinct details picked at random) until there are the count given, or every detail is one.</summary>
    private void IncreaseSizeDiffDetails(int count)
    {
        while (details.Count < count && details.Count < allDetails.Length)
        {
            int index = Random.Range(0, allDetails.Length);
            if (!details.Exists(diff => diff.Index == index))
                details.Add(new DiffState(index, false));
        }
    }

    /// <summary>Once the frame's layout is done, takes the canvas the pictures are drawn in.</summary>
    private IEnumerator CO_WaitForFrameEnd()
    {
        yield return new WaitForEndOfFrame();
        Canvas pictureCanvas = mainCanvas != null ? mainCanvas.GetComponentInParent<Canvas>() : null;
        if (pictureCanvas != null)
            canvas = pictureCanvas;
    }
}
