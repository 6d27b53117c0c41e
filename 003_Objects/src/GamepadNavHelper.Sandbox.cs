using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The helper as the sandbox's settings panel drives it: its tabs of buttons, the button next to
/// the selected one in each direction, the on-screen joystick and swipe settings, and the gamepad
/// hints it shows.
/// </summary>
public partial class GamepadNavHelper
{
    /// <summary>The buttons to go to from the selected one, in each direction.</summary>
    [Serializable]
    public class NavigationTargets
    {
        public ModularUIButtonHandler selectOnUp;
        public ModularUIButtonHandler selectOnDown;
        public ModularUIButtonHandler selectOnLeft;
        public ModularUIButtonHandler selectOnRight;
    }

    /// <summary>A gamepad hint: the button whose text tells what pressing does.</summary>
    [Serializable]
    public class ButtonHelper
    {
        public ModularUIButtonHandler button1;
    }

    /// <summary>A tab of buttons, with the factions its pages stand for (by number).</summary>
    [Serializable]
    public class NavigationTab
    {
        public int[] faction = new int[0];
        public List<ModularUIButtonHandler> buttons = new List<ModularUIButtonHandler>();
        public bool enabled = true;
    }

    [Header("Sandbox")]
    public ScrollJoystickController joystickController;
    public RectTransform swipeArea;

    /// <summary>How hard the stick must be pushed (0 to 1) for a swipe to act.</summary>
    public float minPressureToSwipe = 0.5f;
    public EScrollDirection xScrollDirection = EScrollDirection.Both;
    public EScrollDirection yScrollDirection = EScrollDirection.Both;

    public ButtonHelper[] helpers = new ButtonHelper[0];
    public NavigationTab[] tabs = new NavigationTab[0];

    /// <summary>The gamepad's move input this frame (d-pad or left stick).</summary>
    public Vector2 mover;

    /// <summary>Set while a button is pressed from the gamepad.</summary>
    public bool onClicked;

    /// <summary>The buttons a navigation leads to, as given to Init.</summary>
    public ModularUIButtonHandler onUp, onDown, onLeft, onRight;

    /// <summary>The buttons the helper goes through, in order.</summary>
    public readonly List<ModularUIButtonHandler> inputs = new List<ModularUIButtonHandler>();

    public ModularUIButtonHandler previousInput;
    public Vector2 previousPosition;

    public NavigationTargets currentNavigation = new NavigationTargets();

    /// <summary>Whether the helper drives the navigation (the gamepad is used and may navigate).</summary>
    public bool Navigation => enableNavigation && IsUsingGamepad();

    public void EnableNavigation() => enableNavigation = true;

    public void DisableNavigation() => enableNavigation = false;

    /// <summary>
    /// Takes the navigation's buttons as the ones to go to in each direction; a navigation with no
    /// buttons of its own shares this helper's. select picks the right-hand one.
    /// </summary>
    public void Init(GamepadNavHelper navigation, bool select)
    {
        currentNavigation = new NavigationTargets
        {
            selectOnUp = navigation.onUp,
            selectOnDown = navigation.onDown,
            selectOnLeft = navigation.onLeft,
            selectOnRight = navigation.onRight
        };
        if (navigation != this && navigation.inputs.Count == 0)
            navigation.inputs.AddRange(inputs);
        if (select && currentNavigation.selectOnRight != null)
            currentNavigation.selectOnRight.SelectInput();
    }

    /// <summary>Selects the button at the index of the inputs (an index out of range is ignored).</summary>
    public void JumpToIndex(int index)
    {
        if (index < 0 || index >= inputs.Count)
            return;
        currentIndex = index;
        previousInput = inputs[index];
        if (inputs[index] != null)
            inputs[index].SelectInput();
    }

    /// <summary>Goes through the buttons of the tab, from its first; canSwitch lets the shoulders change tabs.</summary>
    public void SetupTabNavigation(int tabIndex, bool canSwitch)
    {
        canSwitchTabs = canSwitch;
        if (tabIndex < 0 || tabIndex >= tabs.Length || !tabs[tabIndex].enabled)
            return;
        currentTab = tabIndex;
        inputs.Clear();
        inputs.AddRange(tabs[tabIndex].buttons);
        JumpToIndex(0);
    }

    /// <summary>Switches the tab on or off; select goes to it.</summary>
    public void UpdateTabNavigation(bool enabled, bool select, int tabIndex)
    {
        if (tabIndex < 0 || tabIndex >= tabs.Length)
            return;
        tabs[tabIndex].enabled = enabled;
        if (select && enabled)
            SetupTabNavigation(tabIndex, canSwitchTabs);
    }
}
