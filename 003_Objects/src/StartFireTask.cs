using UnityEngine;

/// <summary>The fire place of the start-fire task: once lit, its fire shows.</summary>
public class StartFireTask : MonoBehaviour
{
    [SerializeField] private GameObject fire;

    /// <summary>The fire is lit (set by the panel when the flint catches).</summary>
    public bool lit;

    private void Update()
    {
        if (fire != null && fire.activeSelf != lit)
            fire.SetActive(lit);
    }
}
