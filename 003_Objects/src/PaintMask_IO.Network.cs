using System.Collections;
using Managers.GameManagers;
using UnityEngine;

/// <summary>
/// The panel's network side: its unique id in the match (the same on every machine), the local
/// player's id, the painting sent to the server, and the opening that starts the painting.
/// </summary>
public partial class PaintMask_IO
{
    /// <summary>The local player's id (0 until it is known).</summary>
    private int PlayerID;

    /// <summary>The panel's id: a hash of its place in the scene, the same on every machine.</summary>
    public int UniqueID
    {
        get
        {
            string path = name;
            for (Transform parent = transform.parent; parent != null; parent = parent.parent)
                path = parent.name + "/" + path;
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in path)
                    hash = (hash ^ c) * 16777619;
                return hash;
            }
        }
    }

    /// <summary>The stroke ends here and the painting's state goes to the server.</summary>
    private void ResetAndSendDataToServer(PaintingData data)
    {
        system.StopPaint();
        NetMessage.OnMessage(message: data);
    }

    /// <summary>
    /// After the opening's delay (and the panel's own opening delay, when it has one) the painting
    /// starts: the canvas shows, the gauge takes the picture's colour, the effects list is clean,
    /// the brush is shown for a grab, and the counter runs in timer mode.
    /// </summary>
    private IEnumerator C_Init(float openingDelay)
    {
        yield return new WaitForSeconds(openingDelay);
        if (delayOnOpening)
        {
            openingDelayCoroutine = StartCoroutine(C_OpeningDelay());
            yield return openingDelayCoroutine;
        }

        if (canvasVisual != null)
            canvasVisual.alpha = 1f;
        if (gauge.fill != null)
            gauge.Init(chosenImage.particlesColor);
        CleanAllEffects();
        isTotallyComplete = false;
        startDraggableObjPos = draggableObject.rectTransform.anchoredPosition;
        draggableObject.gameObject.SetActive(paintingMode == PaintingMode.GrabAndPaint);
        if (manualCompleteButton != null)
            manualCompleteButton.gameObject.SetActive(!autoComplete);
        if (completionMode == PaintingCompletion.Timer && counter != null)
            counterCoroutine = StartCoroutine(C_Counter());
        initializedCoroutine = null;
    }
}
