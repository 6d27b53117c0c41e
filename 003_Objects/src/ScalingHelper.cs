/*
 * Sizes this object's RectTransform to its SpriteRenderer's size times local scale times 100, on
 * Awake and, while playing, whenever the resize box is ticked, which is then cleared.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScalingHelper : MonoBehaviour
{
    private RectTransform rect;
    private SpriteRenderer sprite;
    private Vector2 spriteSize;
    public bool resize;

    private void Awake()
    {
        rect = GetComponent<RectTransform>();
        sprite = GetComponent<SpriteRenderer>();

        UpdateSize();
    }

    private void OnValidate()
    {
        if (!Application.isPlaying)
            return;

        if (resize)
        {
            resize = false;
            UpdateSize();
        }
    }

    private void UpdateSize()
    {
        if (!rect || !sprite)
            return;

        rect.sizeDelta = sprite.size * sprite.transform.localScale * 100;
    }


}
