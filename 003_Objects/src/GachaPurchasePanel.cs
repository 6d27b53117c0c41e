/*
 * Drives stick navigation and closing for a claw machine's reward grid. While the grid object is
 * active, Update polls a right-stick action and moves a hover highlight through the grid's
 * children, wrapping at both ends and waiting a cooldown between steps. Closing or resetting
 * destroys the grid's children. CloseRewardPanel reports WonPrize to GachaPanel, or reports that
 * nothing was won when it is null, and ResetMachine reads WonPrize for the machine to reopen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using GameAnalyticsSDK;
using Objects;
using Assets.Scripts.Objects;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Managers.GameManagers;

public class GachaPurchasePanel : MonoBehaviour
{
    [SerializeField] CurrencyIcon[] currencyIcons;
    public ClawMachineRewardGrid RewardGridContainer;
    private GachaPrize WonPrize;
    [SerializeField] private bool isTesting;
    private int tmp;
    public Handlers.GameHandlers.TaskHandlers.TaskPanelHandler taskPanelHandler;
    public ClawMachine_IO GachaPanel;
    public GachaHandler gachaManager;
    [SerializeField] private GachaPrize[] Prizes;
    public GameObject InfoPanel;

    public ScrollRect prizeScrollRect;
    private InputAction rStickAction;
    private int currentValue;
    /// <summary>
    /// Seconds a held stick must wait after one step before the next step is allowed.
    /// </summary>
    private float navCooldown = 1f;
    private float navTimer = 0f;
    private bool inCooldown = false;
    /// <summary>
    /// Smallest vertical deflection, either way, that takes a step; nonzero readings below it
    /// neither step nor end the cooldown.
    /// </summary>
    float minNavValue = 0.10f;
    Vector2 lastValue;
    
    private void Update()
    {
        // Navigation is polled only while the grid is shown, so stick input at other times leaves
        // the highlight index unchanged.
        if (RewardGridContainer.gameObject.activeSelf)
        {
            RStickMoved();
        }
    }

    [Serializable]
    private class CurrencyIcon
    {
        public string type;
        public Sprite icon;
        public float minValue;
        public float maxValue;
    }

    public bool PurchaseGo()
    {
        return true;
    }

    public void UnlockMachine()
    {
        StartCoroutine(UnlockGachaMachine());
    }

    public IEnumerator UnlockGachaMachine()
    {
        yield return new WaitForSeconds(1f);
    }

    public void OpenPanel(string machineName)
    {
    }

    public void ShowRewardPanel()
    {
    }

    public void CloseRewardPanel()
    {
        foreach (Transform child in RewardGridContainer.transform)
        {
            // Unity's Destroy takes effect at the end of the frame, so the children still count
            // toward childCount during this frame.
            Destroy(child.gameObject);
        }
        
        if (RewardGridContainer.gameObject.activeSelf)
        {
            RewardGridContainer.gameObject.SetActive(false);
        }

        // A null WonPrize is treated as a round with no prize.
        if (WonPrize != null)
        {
            GachaPanel.PrizeWon(WonPrize);
        }
        else
        {
            GachaPanel.NoPrizeWon();
        }
    }

    private bool IsCurrencyIconMatch(CurrencyIcon x)
    {
        return true;
    }

    private void RefreshCurrencyIcons()
    {
    }

    public void ShowPrizePanel(GachaPrize prize)
    {
        
    }

    public void ClaimPrize()
    {
        
    }

    public void ResetMachine(bool open = true)
    {
        if (open)
        {
            // Passes the won prize's machine, or null when nothing was won.
            OpenPanel(WonPrize == null ? null : WonPrize.machine);
        }
        else
        {
            // Expects an Animator on the same GameObject as GachaPanel; GetComponent returns null
            // without one, and the call would then throw.
            GachaPanel.GetComponent<Animator>().SetTrigger("Close");

            foreach (Transform child in RewardGridContainer.transform)
            {
                Destroy(child.gameObject);
            }
        }
    }

    private void SetupScroll(bool setup)
    {
        //SETUP INPUT SYSTEM
        if (setup)
        {
            var map = InputReader.instance._playerInputSchemes;
            rStickAction = map.FindAction("RStick");
        }
        else
        {
            if(prizeScrollRect != null)
                prizeScrollRect.verticalNormalizedPosition = 1f;

            rStickAction = null;
        }
    }
    
    private void RStickMoved()
    {
        if (rStickAction == null)
            return;
        
        // With no children, GetChild would be out of range, so nothing is navigated.
        if (RewardGridContainer.transform.childCount <= 0)
            return;
        
        Vector2 joystickDirection = rStickAction.ReadValue<Vector2>();
        
        // Pushing down moves to the next child and pushing up to the previous one.
        if (joystickDirection.y < 0)
        {
            // A new step is taken when no step is pending. After a step, the next one waits until
            // the cooldown ends or the stick is released.
            if (joystickDirection.y <= -minNavValue && !inCooldown)
            {
                lastValue = joystickDirection;
                currentValue++;

                // Wraps forward: with 3 children, a step from index 2 gives 3, which becomes 0.
                if (currentValue > RewardGridContainer.transform.childCount - 1)
                    currentValue = 0;

                // Each grid child must carry a ClawMachineReward for the hover call to succeed.
                RewardGridContainer.transform.GetChild(currentValue).GetComponent<ClawMachineReward>().OnRStickHover();
                inCooldown = true;
                navTimer = navCooldown;
            }
        }
        else if (joystickDirection.y > 0)
        {
            if (joystickDirection.y >= minNavValue && !inCooldown)
            {
                lastValue = joystickDirection;
                currentValue--;

                // Wraps backward: with 3 children, a step from 0 gives -1, which becomes 2. The
                // upper check also resets an index left past the end after the grid shrank.
                if (currentValue < 0 || currentValue > RewardGridContainer.transform.childCount - 1)
                    currentValue = RewardGridContainer.transform.childCount - 1;

                RewardGridContainer.transform.GetChild(currentValue).GetComponent<ClawMachineReward>().OnRStickHover();
                inCooldown = true;
                navTimer = navCooldown;
            }
        }
        else
        {
            //reset
            lastValue = joystickDirection;
            // Only an exactly zero vertical value counts as a release here.
            inCooldown = false;
        }
        
        // The timer also counts down in the frame of a step, so a held stick repeats roughly once
        // per navCooldown.
        if (navTimer > 0)
        {
            navTimer -= Time.deltaTime;
        
            if (navTimer <= 0)   //end Cooldown
            {
                inCooldown = false;
            }
        }
    }
}
