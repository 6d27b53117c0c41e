/*
 * Shows one target herb sketch in the sidebar and plays a frame-by-frame cross animation over it
 * when that herb is found.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TargetHerb : MonoBehaviour
{
    [SerializeField] private RectTransform rectTransform;
    [SerializeField] private Image crossImage;
    [SerializeField] private Image herbImage;

    private Coroutine crossAnimationCoroutine;

    public void SetHerb(Sprite sprite)
    {
        //set images size based on sprite resolution.
        herbImage.rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);

        herbImage.sprite = sprite;
    }

    public void ShowCross(Sprite[] crossSprites, float duration)
    {
        if (crossAnimationCoroutine != null)
        {
            StopCoroutine(crossAnimationCoroutine);
        }

        crossAnimationCoroutine = StartCoroutine(CrossAnimationCoroutine(crossSprites, duration));
    }

    public void HideCross()
    {
        // Stopping all coroutines ends any running cross animation before the image is hidden.
        StopAllCoroutines();
        crossImage.gameObject.SetActive(false);
    }

    private IEnumerator CrossAnimationCoroutine(Sprite[] sprites, float duration)
    {
        // Spreads the duration evenly over the frames; for example, 0.5 s over 5 sprites waits 0.1
        // s per frame. The last sprite stays shown.
        WaitForSeconds frameDelay = new WaitForSeconds(duration / sprites.Length);

        crossImage.gameObject.SetActive(true);

        for (int i = 0; i < sprites.Length; i++)
        {
            crossImage.sprite = sprites[i];

            yield return frameDelay;
        }
    }
}
