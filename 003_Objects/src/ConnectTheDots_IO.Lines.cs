using UnityEngine;
using UnityEngine.UI;

/// <summary>The lines the player draws between the dots: the current group's line, from a dot to the dot (button) reached.</summary>
public partial class ConnectTheDots_IO
{
    private void createLine(GameObject from) => createLine(from, null);

    /// <summary>The current group's line shows from the dot to the button (only at the dot while there is none).</summary>
    private void createLine(GameObject from, Button to)
    {
        if (lines == null || currentIndex < 0 || currentIndex >= lines.Length || lines[currentIndex] == null || from == null)
            return;
        GameObject line = lines[currentIndex];
        line.SetActive(true);
        Vector3 start = from.transform.position;
        Vector3 end = to != null ? to.transform.position : start;
        Transform lineTransform = line.transform;
        lineTransform.position = (start + end) / 2f;
        Vector3 delta = end - start;
        lineTransform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg);
        if (lineTransform is RectTransform rect)
        {
            float scale = Mathf.Approximately(rect.lossyScale.x, 0f) ? 1f : rect.lossyScale.x;
            rect.sizeDelta = new Vector2(delta.magnitude / scale, rect.sizeDelta.y);
        }
    }
}
