/*
 * Shows a machine's prize list as an info panel and lets the right stick move between the prize
 * buttons. ShowRewardPanel opens the grid, stops child images from taking pointer hits, marks the
 * claw machine's info panel open and wires navigation through SetupScroll. CloseRewardPanel undoes
 * these steps. SetupScroll also fetches the stick action, and Update polls it only while that
 * action is set.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public partial class GachaPrizePanel : MonoBehaviour
{
    [Separator("Handlers", true)]
    public PeckAndClawHandler peckAndClaw;
    public MallClawMachine_IO clawMachineIO;
    public string machineName;
    [Separator("Prize Panel", true)]
    public Objects.ClawMachineRewardGrid RewardGridContainer;
    public GameObject InfoPanel;
    public ScrollRect prizeScrollRect;
    /// <summary>
    /// Non-null only while the reward panel is open; Update reads it.
    /// </summary>
    InputAction rStickAction;
    /// <summary>
    /// SetupScroll uses this as a loop index and leaves it at the button count, which RStickMoved
    /// then reads as the count.
    /// </summary>
    int currentValue;
    float navCooldown = 0.9f;
    float navTimer;
    bool inCooldown;
    /// <summary>
    /// Dead zone for the stick's x axis.
    /// </summary>
    float minNavValue = 0.4f;
    /// <summary>
    /// The previous stick reading, so a move counts only when the stick leaves the dead zone.
    /// </summary>
    Vector2 lastValue;

    void Update()
    {
        if (rStickAction != null)
        {
            RStickMoved();
        }
    }

    public void SetMachine(string machine)
    {
        machineName = machine;
    }

    public void ShowRewardPanel()
    {
        RewardGridContainer.OpenPanel(machineName);
        var images = GetComponentsInChildren<Image>(true);
        foreach (var image in images)
        {
            image.raycastTarget = false;
        }
        InfoPanel.SetActive(true);
        clawMachineIO.infoPanelOpened = true;
        SetupScroll(true);
    }

    /// <summary>
    /// The check on InfoPanel.activeSelf makes a second close do nothing.
    /// </summary>
    public void CloseRewardPanel()
    {
        if (InfoPanel.activeSelf)
        {
            InfoPanel.SetActive(false);
            SetupScroll(false);
            clawMachineIO.infoPanelOpened = false;
            var images = GetComponentsInChildren<Image>(true);
            foreach (var image in images)
            {
                image.raycastTarget = true;
            }
        }
    }

    /// <summary>
    /// Numbers the buttons in hierarchy order and links each index i with i + count/2, clamped to
    /// the last index. Example with 6 buttons: 0-3, 1-4 and 2-5, then 3, 4 and 5 all pair with 5.
    /// Index 0 and its partner have their lists cleared first, and the first and last buttons are
    /// registered with the task helper.
    /// </summary>
    void SetupScroll(bool setup)
    {
        if (setup)
        {
            currentValue = 0;
            Dictionary<int, GamepadButtonNavigation> buttons = new();
            foreach (var button in RewardGridContainer.gameObject.GetComponentsInChildren<Button>())
            {
                buttons.Add(currentValue, button.GetComponent<GamepadButtonNavigation>());
                currentValue++;
            }
            GamepadButtonNavigation left = null;
            GamepadButtonNavigation right = null;
            currentValue = 0;
            while (currentValue < buttons.Count)
            {
                if (currentValue == 0)
                {
                    left = buttons[currentValue];
                    left.buttonsToNavigate.Clear();
                    right = buttons[(int)buttons.Count / 2];
                    right.buttonsToNavigate.Clear();
                    left.buttonsToNavigate.Add(right);
                    right.buttonsToNavigate.Add(left);
                }
                else
                {
                    left = buttons[currentValue];
                    right = buttons[System.Math.Min((currentValue + (int)buttons.Count / 2), buttons.Count - 1)];
                    left.buttonsToNavigate.Add(right);
                    right.buttonsToNavigate.Add(left);
                }
                currentValue++;
            }
            if (buttons.Count > 0)
            {
                GetComponent<GamepadTaskHelper>().AddNavigationButton(buttons[0].GetComponent<GamepadCursorNavigation>());
                GetComponent<GamepadTaskHelper>().AddNavigationButton(buttons[buttons.Count - 1].GetComponent<GamepadCursorNavigation>());
            }
            rStickAction = LoadSaveData.Instance.InputChecker.GetActionMap("Menu").FindAction("R_Stick");
        }
        else
        {
            rStickAction = null;
        }
    }

    void RStickMoved()
    {
        Vector2 value = rStickAction.ReadValue<Vector2>();
        // Edge-triggered: it acts only when x leaves the dead zone, so a held stick moves one
        // step.
        if (Mathf.Abs(value.x) > minNavValue && (lastValue.x <= minNavValue && lastValue.x >= -minNavValue) && GetComponent<GamepadCursorNavigation>().enabled)
        {
            // The index stays within its row; the first row is 0..count/2-1 and the second the
            // rest. Example: with 6 buttons, right works on 0,1,3,4 and left on 1,2,4,5.
            if (value.x > 0 && GetComponent<GamepadCursorNavigation>().currentButtonIndex != (currentValue / 2) - 1 && GetComponent<GamepadCursorNavigation>().currentButtonIndex < currentValue - 1)
            {
                GetComponent<GamepadCursorNavigation>().currentButtonIndex++;
                GetComponent<GamepadCursorNavigation>().SelectButtonObject();
            }
            else if (value.x < 0 && GetComponent<GamepadCursorNavigation>().currentButtonIndex > 0 && GetComponent<GamepadCursorNavigation>().currentButtonIndex != currentValue / 2)
            {
                GetComponent<GamepadCursorNavigation>().currentButtonIndex--;
                GetComponent<GamepadCursorNavigation>().SelectButtonObject();
            }
            // Scrolls by pairs of indexes: index 3 gives -ceil(1.5)*450+100 = -800, and index 0
            // gives 100.
            prizeScrollRect.content.anchoredPosition = new Vector2(0, -Mathf.Ceil((float)GetComponent<GamepadCursorNavigation>().currentButtonIndex / 2) * 450 + 100);
        }
        lastValue = value;
    }
}
