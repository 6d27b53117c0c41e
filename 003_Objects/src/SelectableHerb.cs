/*
 * Drives one shelf herb button. It sets the herb and pot sprites, raises OnSelected from Select,
 * and runs a pulsing LeanTween highlight when the gamepad focuses it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SelectableHerb : MonoBehaviour
{
    [SerializeField] private RectTransform rect;
    [SerializeField] private Image herbImage;
    [SerializeField] private Image potImage;
    [SerializeField] private Image highlightImage;
    [SerializeField] private Button button;

    public UnityEvent OnSelected;

    private bool isSelected;
    private Coroutine highlightAnimationCoroutine;

    public void SetPot(Sprite sprite)
    {
        // The first sibling under its parent sets its herb image instead of its pot image. The
        // image stays hidden when the sprite is null.
        Image image = transform.GetSiblingIndex() == 0 ? herbImage : potImage;

        image.sprite = sprite;

        image.gameObject.SetActive(false);
        if (sprite != null)
            image.gameObject.SetActive(true);
    }

    public void SetHerb(Sprite sprite)
    {
        //set images size based on sprite resolution.
        herbImage.rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height) * 2;

        herbImage.sprite = sprite;
    }

    public void Select()
    {
        // Does nothing while isSelected is true; ResetHerb clears it.
        if (isSelected == true)
            return;

        OnSelected.Invoke();
    }

    public void ResetHerb()
    {
        isSelected = false;
        rect.anchoredPosition = Vector2.zero;
    }

    public void SetHighlight(bool isHighlighted)
    {
        if (highlightAnimationCoroutine != null)
        {
            StopCoroutine(highlightAnimationCoroutine);
        }

        // Clear any existing pulse animations
        LeanTween.cancel(highlightImage.gameObject);

        if (isHighlighted)
        {
            highlightImage.gameObject.SetActive(true);

            // Alpha starts at 0 and ping-pongs up to 0.05 while scale ping-pongs up to 1.25, each
            // every 0.6 s.
            highlightImage.color = new Color(highlightImage.color.r, highlightImage.color.g, highlightImage.color.b, 0);

            // Pulsing effect by scaling up and down
            LeanTween.scale(highlightImage.gameObject, Vector3.one * 1.25f, 0.6f)
                .setLoopPingPong()  // Makes it pulse back and forth
                .setEase(LeanTweenType.easeInOutSine);

            // Pulsing effect by altering its alpha value slightly
            LeanTween.alpha(highlightImage.gameObject, 0.05f, 0.6f)
                .setLoopPingPong()
                .setEase(LeanTweenType.easeInOutSine);
        }
        else
        {
            highlightImage.gameObject.SetActive(false);
        }
    }

    public void SetInteractable(bool interact)
    {
        button.interactable = interact;
    }
}
