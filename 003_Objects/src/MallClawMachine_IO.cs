using System;
using System.Collections.Generic;
using Assets.Scripts.Objects;
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class MallClawMachine_IO : DraggableTaskPanel, IGamepadCursor, IGamepadCursorUpdate
{
    [SeparatorAttribute("Front Panel", true)]
    public string MachineName;
    public GachaPrizePanel prizePanel;
    public PeckAndClawHandler peckAndClawHandler;
    public Handlers.GameHandlers.TaskHandlers.TaskPanelHandler taskPanelHandler;
    public MainUIButtonHandler playButton;
    public MainUIButtonHandler unlockButton;
    public TokenFrameHandler[] tokenFrameHandlers;
    public Image playCurrencySprite;
    public TMP_Text currencyText;
    [SerializeField] private CurrencyIcon[] currencyIcons;
    private GachaPrize WonPrize;
    private bool EnableRNGCraneFail;
    [SeparatorAttribute("Claw Machine Components", true)]
    public Animator ClawAnimation;

    public Transform ClawParent;

    public Transform Joystick;

    public Vector2 MouseHoldDownPos;

    public int Speed;

    public bool AllowButtonPress;

    public bool ResetClawPosition;

    public Image HandleMask;

    public Image MachineBackground;

    public Image ClawButton;

    // Egg
    [SeparatorAttribute("Egg Animation", true)] 
    public Image[] Eggs;
    public GameObject eggAnimation;
    public Image unlockableSprite;
    public Image eggRightSprite;
    public bool isShowingEgg;
    [SeparatorAttribute("Audio", true)] 
    public bool isMusicPlaying;
    public SfxGroup sfx;

    /*#################
     GAMEPAD
    ####################*/

    [SeparatorAttribute("Gamepad", true)] 
    public GamepadTaskHelper gamepadTaskHelper;
    
    public bool infoPanelOpened = false;
    private InputAction infoAction;
    private InputAction closeInfoAction;
    private Color32[] EggColors;
    private Dictionary<string, Color32> MachineColors;
    private readonly string[] currencyNames;
    private static int MinX;
    private static int MaxX;
    private Vector3[] eggOrgPositions;
    private Color32 cachedEggColor;
    private bool DropEggEarly;
    private bool taskComplete;

    public void OnGamepadConnected()
    {
        
    }
    public void OnGamepadDisconnected(bool closingPanel)
    {
        GamepadKeyUIDisplay.RemovePanelFromUpdate(this);
    }
    public void OnGamepadUpdate()
    {
        if (gamepadTaskHelper == null) return;
        Vector2 next = ClampedDrag(GamepadCursor.Instance.GetLastUsedPosition()) + new Vector2(180f, -39f);
        gamepadTaskHelper.isDrag = GamepadCursor.CurrentButtonState == GamepadButtonState.NuttingHeld;
        gamepadTaskHelper.primedKeyImage.color = gamepadTaskHelper.isDrag ? gamepadTaskHelper.primedKeyColor : new Color32(149,149,149, 255);
        gamepadTaskHelper.neutralKeyImage.gameObject.SetActive(gamepadTaskHelper.isDrag);
        gamepadTaskHelper.primedKeyImage.gameObject.SetActive(!gamepadTaskHelper.isDrag);
        gamepadTaskHelper.DragTransform.anchoredPosition = next;
        if (ClawParent.localPosition.x < next.x) 
          ClawAnimation.SetInteger("direction", 0);
        else if (ClawParent.localPosition.x > next.x) 
          ClawAnimation.SetInteger("direction", 1);
        // Position claw
        ClawParent.localPosition = new Vector3(next.x, ClawParent.localPosition.y, ClawParent.localPosition.z);
    }
    
    private Vector2 ClampedDrag(Vector3 pos)
    {
      Transform joystick = Joystick;
      int minX = MinX + (CostItemMachine.RedeemActivePanels() * 3 / 10);
      int maxX = MaxX + (CostItemMachine.RedeemActivePanels() * 13 / 10);
      Vector2 dragPoint = joystick.parent.InverseTransformPoint(new Vector2(pos.x, joystick.position.y));
      Vector2 origin = Joystick.parent.InverseTransformPoint(new Vector2(0.0f, joystick.position.y));
      dragPoint.x = Mathf.Clamp(dragPoint.x - origin.x, minX, maxX);
      dragPoint.y = ClawParent.localPosition.y;
      joystick.localPosition = dragPoint;
      return dragPoint;
    }
    
    [Serializable]
    private class CurrencyIcon
    {
        public string type;
        public Sprite icon;

        public float minValue;
        public float maxValue;
    }
}
