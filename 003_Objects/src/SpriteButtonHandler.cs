/*
 * Routes mouse input to the SpriteButtons found under this object at Awake. Each frame, Update
 * refreshes hover state and fires onHover once on entry. It fires onPress and onUpdate when a
 * collider inside the button is under the mouse, and onRelease for any pressed button once the
 * left mouse button is up.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteButtonHandler : MonoBehaviour
{
    internal List<SpriteButton> childButtons;
    internal Dictionary<SpriteButton, bool> oldIsMouseInside;
    internal Dictionary<SpriteButton, bool> isButtonPressed;

    private Camera mainCamera;

    private void Awake()
    {
        // Buttons are collected once, so buttons added later are not handled; both dictionaries
        // are keyed by this list.
        childButtons = new List<SpriteButton>(GetComponentsInChildren<SpriteButton>());

        oldIsMouseInside = new Dictionary<SpriteButton, bool>();
        isButtonPressed = new Dictionary<SpriteButton, bool>();

        foreach (var child in childButtons)
        {
            oldIsMouseInside.Add(child, false);
            isButtonPressed.Add(child, false);
        }
    }

    private void Update()
    {
        var mainCamera = Camera.main;
        // The mouse is taken in world space before buttons test it.
        var mouse = mainCamera.ScreenToWorldPoint(Input.mousePosition);

        // Handle button mouse inside state here.
        var calls = new List<SpriteButton>();


        for (var i = 0; i < childButtons.Count; i++)
        {
            if (!childButtons[i].gameObject.activeInHierarchy)
                continue;

            var button = childButtons[i];

            // The previous state is saved before IsMouseInsideButton overwrites it, so entry can
            // be detected below.
            oldIsMouseInside[button] = button.mouseInside;
            button.IsMouseInsideButton(mouse);


            // The first listed button reporting the mouse keeps it. A later one that also reports
            // it keeps it only if it has an onHover event; otherwise it is cleared.
            if (button.mouseInside && childButtons.FindIndex(x => x.mouseInside) == i)
            {
            }
            else if (!button.mouseInside || button.onHover == null)
            {
                button.mouseInside = false;
            }


            if (button.onHover != null)
            {
                if (button.mouseInside && !oldIsMouseInside[button])
                {
                    calls.Add(button);
                }
            }
        }


        // Hover calls wait until every button is updated, so listeners see this frame's states.
        for (var i = 0; i < calls.Count; i++)
            calls[i].onHover.Invoke();


        // A press needs the button to be active, interactable and hovered, plus a 2D collider at
        // the mouse that sits in the button's hierarchy; the layer mask is chosen by this object's
        // layer.
        for (var i = 0; i < childButtons.Count; i++)
            if (childButtons[i].gameObject.activeInHierarchy)
                if (childButtons[i].interactable)
                    if (childButtons[i].mouseInside)
                    {
                        // There are other ways of doing this but we're not
                        // using contexts, so...

                        var hit = Physics2D.OverlapPoint(mouse,
                            gameObject.layer == 21 ? global.mouseTriggerUILayerMask1 : global.mouseTriggerLayerMask1);
                        if (hit != null)
                            if (hit.gameObject.transform.IsChildOf(childButtons[i].transform))
                            {
                                if (Input.GetMouseButtonDown(0))
                                {
                                    // The first frame of a click fires onPress and marks the
                                    // button; later frames with the button held fire onUpdate.
                                    childButtons[i].onPress.Invoke();
                                    isButtonPressed[childButtons[i]] = true;
                                }
                                else if (Input.GetMouseButton(0))
                                {
                                    childButtons[i].onUpdate.Invoke();
                                }
                            }
                    }

        // Release is checked for every button, active or not and wherever the mouse is, so a
        // pressed button gets onRelease once the left button is up.
        for (var i = 0; i < childButtons.Count; i++)
            if (isButtonPressed[childButtons[i]] && !Input.GetMouseButton(0))
            {
                childButtons[i].onRelease.Invoke();
                isButtonPressed[childButtons[i]] = false;
            }
    }
}
