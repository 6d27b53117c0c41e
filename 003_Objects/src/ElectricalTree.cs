using UnityEngine;

/// <summary>
/// The station's power tree: while its electricity is off, the panels that need power (such as the
/// emergency bell) show as offline.
/// </summary>
public class ElectricalTree : MonoBehaviour
{
    /// <summary>Whether the station has power.</summary>
    public static bool ActivateElectricity { get; private set; } = true;

    [SerializeField] private bool poweredAtStart = true;

    private void Awake() => ActivateElectricity = poweredAtStart;

    public static void SetElectricity(bool on) => ActivateElectricity = on;
}
