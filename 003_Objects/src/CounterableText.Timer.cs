using UnityEngine;

public partial class CounterableText
{
    private float time;

    /// <summary>The seconds the counter shows (whole seconds, rounded up).</summary>
    public float timer
    {
        get => time;
        set
        {
            time = value;
            if (counterText != null)
                counterText.SetText(Mathf.CeilToInt(value).ToString());
        }
    }
}
