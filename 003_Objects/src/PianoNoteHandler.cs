using UnityEngine;

/// <summary>
/// A note of the piano panel: its ring shrinks from its start size until the note is hit (PlayedCorrectly)
/// or the ring gets to size 1 and the panel counts it missed (BreakNote).
/// </summary>
public class PianoNoteHandler : MonoBehaviour
{
    /// <summary>The ring closing in on the note.</summary>
    public Transform ring;

    /// <summary>Which of the four keys plays the note (0 to 3).</summary>
    public int type;

    [SerializeField] private float ringStartScale = 3f;
    /// <summary>How much the ring's scale drops per second.</summary>
    [SerializeField] private float ringShrinkPerSecond = 2f;
    [SerializeField] private GameObject brokenVisual;
    [SerializeField] private GameObject playedVisual;
    [SerializeField] private float removeDelay = 0.3f;

    private bool done;

    private void Awake()
    {
        ring.localScale = Vector3.one * ringStartScale;
    }

    private void Update()
    {
        if (done)
            return;

        float scale = Mathf.Max(0f, ring.localScale.x - ringShrinkPerSecond * Time.deltaTime);
        ring.localScale = new Vector3(scale, scale, 1f);
    }

    /// <summary>The note was missed: it shows broken and goes.</summary>
    public void BreakNote() => Finish(brokenVisual);

    /// <summary>The note was hit: it shows played and goes.</summary>
    public void PlayedCorrectly() => Finish(playedVisual);

    private void Finish(GameObject visual)
    {
        done = true;
        ring.gameObject.SetActive(false);
        if (visual != null)
            visual.SetActive(true);

        Destroy(gameObject, removeDelay);
    }
}
