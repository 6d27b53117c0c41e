/*
 * On mobile platforms only, sets this RectTransform's local position to offset on wake.
 */
using UnityEngine;

public class OffsetOnMobile : MonoBehaviour
{
    [SerializeField] private Vector3 offset;
    void Awake()
    {
        if (Application.isMobilePlatform)
        {
            GetComponent<RectTransform>().localPosition = offset;
        }
    }
}
