using System.Collections;
using UnityEngine;

public partial class PetInfoPanelHandler
{
    /// <summary>Seconds the hide animation plays.</summary>
    [SerializeField] private float hideAnimationDuration = 0.25f;

    /// <summary>Lets the hide animation play, then closes the panel's container.</summary>
    private IEnumerator WaitForHideAnimation()
    {
        yield return new WaitForSeconds(hideAnimationDuration);
        container.gameObject.SetActive(false);
    }
}
