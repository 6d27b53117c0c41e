using UnityEngine;

public partial class TaskSpotDetail
{
    /// <summary>The detail was spotted: its circle shows and fills (run by the handler given, or the detail itself).</summary>
    public void Spot(MonoBehaviour coroutineHandler = null)
    {
        if (circleObject)
            circleObject.SetActive(true);

        if (circleImage)
        {
            circleImage.fillAmount = 0;
            (coroutineHandler != null ? coroutineHandler : this).StartCoroutine(C_ActiveCircle());
        }
    }
}
