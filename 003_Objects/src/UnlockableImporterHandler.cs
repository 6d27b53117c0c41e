/*
 * A component that exposes an Inspector-editable array of ManualUnlockable name and image pairs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockableImporterHandler : MonoBehaviour
{
    public ManualUnlockable[] manualUnlockables;
}
