/*
 * Represents one detail slot with its image and an optional highlight circle. SetCircleActive
 * shows or hides the circle and restarts a fill animation on the circle image when it is shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public partial class TaskSpotDetail : MonoBehaviour
{
     public string detailId;

    [SerializeField] private Image detailImage;

    [SerializeField] private GameObject circleObject;
    
    [Header("Optional")]
    [SerializeField] private Image circleImage;
    
    /// <summary>
    /// Seconds the circle fill takes to animate from 0 towards 1.
    /// </summary>
    [SerializeField] private float animationCircleDuration = 1f;
    
    public void AwakeDetail()
    {
        if (circleObject)
        {
            SetCircleActive(false);
        }
        if (circleImage)
        {
            circleImage.fillAmount = 0;
        }
    }

    public void SetSprite(Sprite sprite)
    {
        detailImage.sprite = sprite;
    }

    public void SetCircleActive(bool active)
    {
        if (circleObject)
        {
            circleObject.SetActive(active);
        }
        if (circleImage)
        {
            // Stops any running fill before resetting, so an earlier animation cannot keep writing
            // fillAmount after the reset.
            StopAllCoroutines();
            circleImage.fillAmount = 0;
            // The fill coroutine only starts when the circle is being shown.
            if (active)
            {
                StartCoroutine(C_ActiveCircle());
            }
        }
    }

    public IEnumerator C_ActiveCircle()
    {
        float totalTimePassed = 0f;
        while (totalTimePassed < animationCircleDuration)
        {
            // Maps elapsed time onto 0 to 1. With a duration of 1 and 0.5 seconds passed, the fill
            // is 0.5.
            float remapValue = BarkUtilities.RemapValue(totalTimePassed, 0f, animationCircleDuration, 0f, 1f);
            circleImage.fillAmount = remapValue;
            
            totalTimePassed += Time.deltaTime;
            yield return null;
        }
    }

    public RectTransform GetRectTransform()
    {
        // The cast assumes the slot sits under a RectTransform, as UI objects do.
        return (RectTransform)transform;
    }

    public Image GetImage()
    {
        return detailImage;
    }
}
