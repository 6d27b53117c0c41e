using UnityEngine;

/// <summary>The claw machine's prize chute: its panel, and the prizes shown in it.</summary>
public class PeckAndClawChute : MonoBehaviour
{
    [SerializeField] private GameObject panel;
    [SerializeField] private Transform prizeHolder;

    public void ClosePanel()
    {
        if (panel != null)
            panel.SetActive(false);
    }

    /// <summary>The prizes in the chute go.</summary>
    public void ClearChute()
    {
        if (prizeHolder == null)
            return;
        for (int i = prizeHolder.childCount - 1; i >= 0; i--)
            Destroy(prizeHolder.GetChild(i).gameObject);
    }
}
