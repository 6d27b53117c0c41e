/*
 * Each frame, tints an Image by pointer state (pressed, hovered, or its starting color), and
 * forwards OnClick to the inspector-assigned UnityEvent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TaskUIButton : MonoBehaviour
{
    [SerializeField] private Color hoverColor;
    [SerializeField] private Color pressColor;
    [SerializeField] private UnityEvent onClick;
    private RectTransform rect;
    private Image img;
    private Color initialColor;
    private bool MouseHovering
    {
        get
        {
            if (rect == null) return false;
                // The screen mouse position is treated as a world point and brought into the
                // rect's local space. This lines up with screen pixels on a screen-space overlay
                // canvas.
                Vector2 localMousePosition = rect.InverseTransformPoint(Input.mousePosition);
                if (rect.rect.Contains(localMousePosition)) 
                    return true;
                else 
                    return false;
        }
    }
    
    void Awake () {
        img = GetComponent<Image>();
        rect = GetComponent<RectTransform>();
        if (img)
        {
            // Captured once, so color changes made elsewhere after Awake are overwritten when the
            // pointer leaves.
            initialColor = img.color;
        }
        else
        {
            Debug.LogError($"{this} has no image!");
        }
    }
    // Update is called once per frame
    void Update () {
        // The held-button check comes first, so pressing over the button shows pressColor rather
        // than hoverColor.
        if(MouseHovering && Input.GetMouseButton(0))
        {
            if(img)
                img.color = pressColor;
        }
        else if (MouseHovering)
        {
            if(img)
                img.color = hoverColor;
        }
        else
        {
            if(img)
                img.color = initialColor;
        }
    }
    public void OnClick() {
        onClick.Invoke();
    }
}
