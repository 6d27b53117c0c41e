using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.InputSystem.UI;
using UnityEngine.UI;

public partial class GamepadCursor : MonoBehaviour {

    [Header("Speed")]
    
    [SerializeField]
    private float speed = 500f;

    [SerializeField]
    [Range(-300, 300)]
    private int speedIncrease;
    
    [SerializeField]
    private bool setSensitivitySpeed;
    
    [SerializeField]
    [Range(0,3500)]
    private int sensitivitySpeed = 750;
    
    [Header("Options")]
    
    [SerializeField]
    private float padding = 15f;
    
    [SerializeField]
    private bool onOrOffPickup;

    [SerializeField]
    private bool showCursor;

    [SerializeField]
    private bool defaultShowMouseCursor;

    [SerializeField]
    private bool disableClicking;

    [Header("Objects")]
    
    [SerializeField]
    public RectTransform cursorRect;

    [SerializeField]
    private Image cursorImage;

    private Mouse virtualMouse;
    private PlayerInput playerInput;
    private Canvas canvas;
    private RectTransform mainFrame;

    private Vector2 lastPosition = Vector2.zero;
    
    private bool previousMouseState;
    private bool mouseStateThisFrame; 
    
    private bool canMoveCursor = true;
    
    private bool hideCursor;

    private bool isHoldingItem;
    
    private bool canClick = true;

    private bool canNavigate = true;

    private bool initialized = true;

    private bool isClosing;
    
    private bool disableClose;

    private bool gamepadBeingUsed;

    private bool gamepadDetected;
    
    private const string CONTROLS_SCHEME_KEY = "controls scheme"; 
    
    private Action gamepadConnected;
    private Action<bool> gamepadDisconnected;
    private Action gamepadUpdate;
    private Action<Action<bool>> gamepadPickUpValid;
    private Action<Vector2> gamepadLeftStickUpdate;
    private Action<UnityEngine.InputSystem.InputDevice, InputDeviceChange> deviceChangeHandler;

    [Header("Navigation")]

    [SerializeField]
    private List<GamepadCursorHelperCollection> gamepadHelperCollection;
    
    [SerializeField]
    private bool needsHighlight;
    
    [SerializeField]
    public Color unhighlightedColor;
    
    [SerializeField]
    public Color highlightedColor;
    
    [SerializeField]
    private bool isVertical;
    
    [SerializeField]
    private bool isHorizontal;
    
    [SerializeField]
    private bool useAutoSortNavigation = false;

    [SerializeField]
    private bool rowsHaveSameColumnCount = false;
    
    [SerializeField]
    private float autoSortYThreshold = 4.0f; // Y-delta used when sorting grid navigation

    private int currentIndex;
    private int currentTab;
    
    private InputAction dpad;
    private InputAction lStick;
    private InputAction use;
    private InputAction close;
    
    private float minNavValue = 0.5f;
    
    private float navCooldown = 0.3f; // seconds between moves
    private float lastNavTime = 0f;
    private bool startNavCount;
    
    private float closeCooldown = 0.4f; // seconds between closes
    private float lastCloseTime = 0f;
    private bool startCloseCount;

    private void Update() {
        
        gamepadDetected = gamepadConnected != null && (lStick.activeControl != null && lStick.activeControl.device == Gamepad.current || dpad.activeControl != null && dpad.activeControl.device == Gamepad.current);

        var inAnim = InAnimation();

        if (isClosing) {

            if (gamepadBeingUsed) {

                if (cursorImage.enabled) {
                    
                    SetCursorActive(!inAnim && initialized, true);
                    
                }

            } else {
                
                if (cursorImage.enabled) {
                    
                    SetCursorActive(false, true);
                    
                }
                
            }

            var exit = true;
            
            for (int i = 0; i < transform.childCount; i++) {

                var child = transform.GetChild(i);

                if (child.gameObject.activeSelf)
                    exit = false;

            }

            if (exit) {
                
                isClosing = false;

                return;
                
            }

        }
        
        if (inAnim || !initialized) {

            if (cursorImage.enabled) {
                
                SetCursorActive(false);
                    
            }

            return;
            
        }
        
        if (!cursorImage.enabled) {
            
            SetCursorActive(true);
            
        }
        
        if (virtualMouse.enabled) {
            
            UpdateMotion();

            if (needsHighlight) {

                if (!canMoveCursor && !hideCursor) {

                    Color colorType;
                    
                    if (IsCurrentNavigationValid(currentIndex)) {

                        colorType = highlightedColor;

                        var helpers = gamepadHelperCollection[currentTab].gamepadHelpers;

                        if (helpers[currentIndex].highlightImage) { 
                            
                            helpers[currentIndex].highlight.color = colorType;
                            
                        }
                        
                    } else {
                        
                        colorType = unhighlightedColor;

                        if (gamepadHelperCollection != null) {

                            var helpers = gamepadHelperCollection[currentTab].gamepadHelpers;

                            if (helpers != null) {
                                
                                if (helpers[0].highlightImage) { 
                                    
                                    helpers[0].highlight.color = colorType;
                                    
                                }
                                
                            }
                            
                        }

                    }
                    
                    SetCursorColor(colorType);
                    
                }
                
            }
            
        }
        
        if (gamepadUpdate != null) {
            
            gamepadUpdate();
            
        }
        
    }
    
    private void OnDestroy() {
        
        InputSystem.onDeviceChange -= deviceChangeHandler;
        
    }
    
    private void ApplyInputActions() {

        if (playerInput == null) return;

        var actions = playerInput.actions;
        var map = actions.FindActionMap("UIInput", true);

        // Fetch or auto-generate required actions
        dpad = actions.FindAction("D-Pad") ?? map.AddAction("D-Pad", expectedControlLayout: "DPad");
        lStick = actions.FindAction("L-Stick") ?? map.AddAction("L-Stick", expectedControlLayout: "Vector2");
        use = actions.FindAction("Jump") ?? map.AddAction("Jump", expectedControlLayout: "Button");
        close = actions.FindAction("Close") ?? map.AddAction("Close", expectedControlLayout: "Button");

        // Always disable before rebinding
        DisableInputActions();

        // Rebind based on scheme
        var scheme = actions.FindAction("LGroup");

        if (scheme != null) {

            foreach (var binding in scheme.bindings) {

                var group = binding.groups;

                var navL = "<Gamepad>/leftStick";
                var navS = "<Gamepad>/dpad";

                if (string.IsNullOrWhiteSpace(group)) group = CONTROLS_SCHEME_KEY;
                var active = GetValue(group, 0.0f);

                var scheme2 = (int) active;

                // 1. Handle navigation — new input system assignment
                if (binding.path.EndsWith("leftStick") && scheme2 == 1) {
                    navL = binding.effectivePath;
                    navS = string.Empty; // disable dpad if not part of this scheme
                } else if (binding.path.EndsWith("dpad") && scheme2 == 1) {
                    navS = binding.effectivePath;
                    navL = string.Empty;
                }

                lStick.ApplyBindingOverride(1, new InputBinding {
                    overridePath = navL
                });

                // 2. Re-assign interact/close actions from the new binding
                var source = binding.action;
                var path = binding.effectivePath;

                if (!string.IsNullOrWhiteSpace(navS)) {

                    dpad.ApplyBindingOverride(0, new InputBinding {
                        overridePath = navS
                    });

                    dpad.performed -= DPadClicked;
                    dpad.canceled -= DPadClicked;
                    dpad.performed += DPadClicked;
                    dpad.canceled += DPadClicked;

                }

                if (source == "Jump") {
                
                    use.ApplyBindingOverride(0, new InputBinding {
                        overridePath = path
                    });
                    use.performed -= UseClicked;
                    use.canceled -= UseClicked;
                    use.performed += UseClicked;
                    use.canceled += UseClicked;

                }

                if (source != "Close") continue;
                
                close.ApplyBindingOverride(0, new InputBinding {
                    overridePath = path
                });
                
                close.performed -= CloseClicked;
                close.canceled -= CloseClicked;
                close.performed += CloseClicked;
                close.canceled += CloseClicked;

            }

        } else {

            Debug.LogError("Masks not found!");

        }

        lStick.performed += LeftStickMoved;
        lStick.canceled += LeftStickMoved;

    }
    
    private void DisableInputActions() {
        
        if (dpad != null) {
                
            dpad.Disable();
            dpad.performed -= DPadClicked;
            dpad.canceled -= DPadClicked;

        }

        if (lStick != null) {
                
            lStick.Disable();
            lStick.performed -= LeftStickMoved;
            lStick.canceled -= LeftStickMoved;
            
        }
        
        if (use != null) {
                
            use.Disable();
            use.performed -= UseClicked;
            use.canceled -= UseClicked;
            
        }
        
        if (close != null) {
                
            close.Disable();
            close.performed -= CloseClicked;
            close.canceled -= CloseClicked;
            
        }

    }

    private void UseClicked(InputAction.CallbackContext context) {

        if (!playerInput.actions.enabled) return;
        
        if (isHoldingItem) {

            var helper = gamepadHelperCollection[currentTab].gamepadHelpers[currentIndex];

            if (helper.itemState is GamepadCursorItemState.Locked or GamepadCursorItemState.Off or GamepadCursorItemState.Unusable) return;

            PickUpItem(false, helper);

        } else if (canClick) {

            use.Disable();
            
        } else {

            if (!context.performed) return;
        
            var helper = gamepadHelperCollection[currentTab].gamepadHelpers[currentIndex];

            EventSystem.current.SetSelectedGameObject(helper.item);

            if (helper.item.TryGetComponent(out TooltipPanel _)) return;

            PickUpItem(true, helper);

        }
        
    }

    private void PickUpItem(bool pickup, GamepadCursorHelper helper) {
        
        playerInput.actions.Disable();
        
        isHoldingItem = pickup;

        if (!pickup) {
                        
            helper.item.TryGetComponent(out IGamepadPickup gamepadPickup);

            if (gamepadPickup != null) {
                        
                gamepadPickup.OnGamepadDrop();
                        
            }

            var itemTransform = helper.item.GetComponent<RectTransform>();
            
            itemTransform.position = helper.originalPos;

        }
            
        StartCoroutine(Helpers.SwitchActionMap(playerInput, "UIInput", dpad, enable => {

            if (enable) {
                
                playerInput.actions.Enable();
                
                SetLocalPosition(Vector2.zero);
                
                LayoutRebuilder.ForceRebuildLayoutImmediate(mainFrame);
                
            }

            SetItemState(isHoldingItem ? GamepadCursorItemState.Pickup : GamepadCursorItemState.Hover, 0);

            if (pickup) {

                helper.item.TryGetComponent(out IGamepadPickup gamepadPickup);
                
                if (gamepadPickup != null) {
                    
                    if (gamepadPickUpValid != null) {

                        gamepadPickUpValid.Invoke(eventData => {
                            
                            if (!eventData) {
                                
                                PickUpItem(false, helper);
                                        
                            } else {

                                gamepadPickup.OnGamepadPickupValid(isValid => {
                                
                                    if (!isValid) {
                                        
                                        PickUpItem(false, helper);
                                        
                                    }
                                    
                                });
                                
                            }

                        });

                    } else {
                        
                        gamepadPickup.OnGamepadPickupValid(isValid => {
                                
                            if (!isValid) {
                                
                                PickUpItem(false, helper);
                                        
                            }
                            
                        });
                        
                    }
                    
                }
                
            }

        }));
        
    }

    private void CloseClicked(InputAction.CallbackContext context) {
        
        if (disableClose || gamepadConnected == null) return;
        
        isClosing = context.performed;

    }

    private void DPadClicked(InputAction.CallbackContext context) {

        var readValue = context.ReadValue<Vector2>();
        
        var yValue = (int) readValue.y != 0 ? (int) readValue.y : (int) readValue.x;

        var readY = readValue.y;
        
        if (readY != null) {

            if (previousMouseState) return;

            DetermineNavigation(yValue, readValue, true, context.started && context.performed);

        }

    }
    
    private void LeftStickMoved(InputAction.CallbackContext context) {

        var readValue = context.ReadValue<Vector2>();

        if (Mathf.Abs(readValue.x) < minNavValue && Mathf.Abs(readValue.y) < minNavValue) return;
        
        var readX = readValue.x;
        var readY = readValue.y;

        if (readY != null) {

            const float maxY = 0.00008125f;

            if (Mathf.Abs(readY) > maxY) {

                if (gamepadLeftStickUpdate != null) {

                    gamepadLeftStickUpdate.Invoke(readValue);

                }

            } else {

                if (previousMouseState) return;
            
                DetermineNavigation((int) readX, readValue, false, context.started && context.performed);

            }

        }

    }

    private void DetermineNavigation(int value, Vector2 readValue, bool dpad, bool add) {
        
        if (value == 0) return;
        
        if (gamepadHelperCollection == null) return;
        
        var activeCollection = gamepadHelperCollection[currentTab];
        
        if (activeCollection == null) return;
        
        var gamepadHelpers = activeCollection.gamepadHelpers;

        if (gamepadHelpers == null) return;
        
        var helper = gamepadHelpers[currentIndex];
        
        if (helper.explicitNavigations == null) return;
        
        var direction = GetCurrentDirection(readValue, dpad);

        foreach (var explicitNavigation in helper.explicitNavigations) {
            
            if (explicitNavigation.direction == direction) {
                
                currentIndex = explicitNavigation.target;
                
                Navigate();

            }

        }
        
    }

    private bool IsCurrentNavigationValid(int index) {
        
        if (useAutoSortNavigation) {

            BuildAutoSortedNavigation();
            
        }
        
        if (gamepadHelperCollection == null) return false;

        var activeCollection = gamepadHelperCollection[currentTab];

        if (activeCollection == null) return false;
        
        var gamepadNavigations = activeCollection.gamepadHelpers;

        if (gamepadNavigations == null || index >= gamepadNavigations.Count) return false;
        
        var helper = gamepadNavigations[index];

        if (helper.item == null) return false;
        
        switch (helper.itemState) {
            
            case GamepadCursorItemState.Off:
            case GamepadCursorItemState.Locked:
            case GamepadCursorItemState.Empty: return false;
            
            default: {
                
                if (isHoldingItem && helper.item.TryGetComponent(out IGamepadPickup _)) return false;
                    
                if (isHoldingItem && !helper.item.TryGetComponent(out IGamepadPickup meep)) return false;

                break;
                
            }
            
        }

        return true;
    }

    private GamepadDirection GetCurrentDirection(Vector2 value, bool dpad) {
        
        if (dpad) {
            
            if (value.x > 0) return isHorizontal ? GamepadDirection.Right : GamepadDirection.None;
            if (value.x < 0) return isHorizontal ? GamepadDirection.Left : GamepadDirection.None;
            if (value.y > 0) return isVertical ? GamepadDirection.Up : GamepadDirection.None;
            if (value.y < 0) return isVertical ? GamepadDirection.Down : GamepadDirection.None;

        } else {
            
            if (value.x > 0) return isHorizontal ? GamepadDirection.Right : GamepadDirection.None;
            if (value.x < 0) return isHorizontal ? GamepadDirection.Left : GamepadDirection.None;
            if (value.y > 0) return isVertical ? GamepadDirection.Up : GamepadDirection.None;
            if (value.y < 0) return isVertical ? GamepadDirection.Down : GamepadDirection.None;
            
        }
        

        return GamepadDirection.None;
    }

    private void Navigate() {
        
        if (gamepadHelperCollection == null) return;
        
        var gamepadNavigations = gamepadHelperCollection[currentTab].gamepadHelpers;
        
        if (gamepadNavigations == null || currentIndex >= gamepadNavigations.Count) return;

        if (gamepadNavigations[currentIndex].item == null) return;

        if (startNavCount && Time.time - lastNavTime < navCooldown) return;

        lastNavTime = Time.time;

        startNavCount = true;

        StartCoroutine(Wait(.3f, () => { startNavCount = false; }));

        if (gamepadNavigations[currentIndex].disableHighlight && !isHoldingItem) {
            
            SetItemState(GamepadCursorItemState.Hover, 0);

            TurnOffAll();

        } else {
            
            if (needsHighlight) {
            
                TurnOn(currentIndex);

            }
            
            if (!isHoldingItem) {

                var item = gamepadNavigations[currentIndex];

                if (item.itemState is GamepadCursorItemState.Locked or GamepadCursorItemState.Unusable) {
                    
                    SetItemState(GamepadCursorItemState.Idle, 0);
                    return;
                    
                }

                SetItemState(GamepadCursorItemState.Hover, currentIndex);

            }            
            
        }

        SetLocalPosition(gamepadNavigations[currentIndex].item.GetComponent<RectTransform>().localPosition);
        
    }

    private void TurnOn(int index) {
        
        TurnOffAll();
        
        if (gamepadHelperCollection == null) return;
        
        var gamepadNavigations = gamepadHelperCollection[currentTab].gamepadHelpers;

        if (gamepadNavigations == null || index >= gamepadNavigations.Count) return;
        
        var item = gamepadNavigations[index];

        if (item == null) return;
        
        var highlight = item.highlight;

        if (highlight == null) return;
        
        highlight.gameObject.SetActive(true);
        
        if (item.highlightImage) {
        
            item.highlight.color = IsCurrentNavigationValid(index) ? highlightedColor : unhighlightedColor;
            
        } else {
            
            var canvasGroup = highlight.GetComponent<CanvasGroup>() ?? highlight.gameObject.AddComponent<CanvasGroup>();
                
            canvasGroup.alpha = 1;
            canvasGroup.blocksRaycasts = true;
            
        }

    }
    
    public void TurnOffAll() {
        
        if (gamepadHelperCollection == null) return;
        
        foreach (var collection in gamepadHelperCollection) {
            
            var gamepadNavigations = collection.gamepadHelpers;
            
            if (gamepadNavigations == null) continue;

            foreach (var item in gamepadNavigations) {

                if (item == null) continue;
            
                var highlight = item.highlight;

                if (highlight == null) continue;
            
                highlight.gameObject.SetActive(false);

                if (item.highlightImage) {
                
                    item.highlight.color = unhighlightedColor;

                } else {
                    
                    if (highlight.TryGetComponent<CanvasGroup>(out var component)) {

                        component.alpha = 0;
                        component.blocksRaycasts = false;
                        
                    }

                }

            }

        }

    }

    public void ToggleHighlight(bool off, int index) {
        
        if (!needsHighlight) return;
        
        if (gamepadHelperCollection == null) return;
        
        if (off) {
            
            TurnOffAll();

        }

        if (!gamepadHelperCollection[currentTab].gamepadHelpers[index].highlightImage) {

            var highlight = gamepadHelperCollection[currentTab].gamepadHelpers[index].highlight;

            highlight.TryGetComponent(out CanvasGroup group);
            
            group.alpha = off ? 0 : 1;
            group.blocksRaycasts = !off;

        } else {
            
            gamepadHelperCollection[currentTab].gamepadHelpers[index].highlight.color = off ? unhighlightedColor : highlightedColor;
            
        }
        
    }

    public void ResetHighlights() {
        
        if (gamepadHelperCollection == null) return;
        
        if (gamepadHelperCollection.Count < 1) return;
        
        if (!canClick) return;   // Only reset highlights if we're in click/navigation mode

        TurnOffAll();
        
        var gamepadNavigations = gamepadHelperCollection[currentTab].gamepadHelpers;
        
        if (currentIndex >= gamepadNavigations.Count) return;
        
        // Highlight the first selectable item
        for (int i = 0; i < gamepadNavigations.Count; i++) {
            
            if (currentTab == 1 ? IsCurrentNavigationValid(i) : gamepadNavigations[i].itemState is not (GamepadCursorItemState.Locked or GamepadCursorItemState.Off)) {
                
                currentIndex = i;

                switch (currentTab) {

                    case 1:

                        SetItemState(GamepadCursorItemState.Hover, currentIndex);
                        break;
                    
                    case 2: {

                        currentIndex = 0;

                        break;

                    }

                }
                
                break;
                
            }
            
        }
        
        Navigate();

    }

    public void BuildAutoSortedNavigation() {

        if (gamepadHelperCollection == null) return;
        
        if (gamepadHelperCollection == null || gamepadHelperCollection[currentTab].gamepadHelpers.Count < 2 || !useAutoSortNavigation) return;
        
        var tab = gamepadHelperCollection[currentTab].gamepadHelpers;
        
        var validItems = new List<(Vector3, int)>();

        // Gather valid helpers with positions and original indices
        for (int i = 0; i < tab.Count; i++) {

            var helper = tab[i];

            if (helper.item == null || helper.explicitNavigations != null && helper.explicitNavigations.Count != 0 ||
                helper.itemState is GamepadCursorItemState.Off or GamepadCursorItemState.Locked or GamepadCursorItemState.Unusable or GamepadCursorItemState.Empty) {
                continue;
            }

            var pos = helper.item.GetComponent<RectTransform>().localPosition;

            // size/2 size/4
            
            pos.x = Mathf.Round(pos.x * 2) / 2f;
            pos.y = Mathf.Round(pos.y * 4) / 4f;
            
            validItems.Add((pos, i));

        }

        // Explicitly type the Comparison delegate
        validItems.Sort(new Comparison<(Vector3, int)>((a, b) => a.Item1.x.CompareTo(b.Item1.x)));

        // Determine rows based on Y proximity
        var rows = new List<List<(Vector3, int)>>();
        foreach (var item in validItems) {
            
            bool added = false;

            foreach (var row in rows) {

                if (Math.Abs(row[0].Item1.y - item.Item1.y) <= autoSortYThreshold) {
                    
                    row.Add(item);
                    added = true;
                    break;
                    
                }
                
            }

            if (!added) rows.Add(new List<(Vector3, int)> { item });

        }

        // Sort rows top-to-bottom
        rows.Sort(delegate(List<(Vector3, int)> a, List<(Vector3, int)> b) {

            float avgA = 0f;
            
            foreach (var itemA in a) {

                avgA += itemA.Item1.y;
                
            }
            
            avgA /= a.Count;

            float avgB = 0f;

            foreach (var itemB in b) {
                
                avgB += itemB.Item1.y;
                
            }
            
            avgB /= b.Count;
            
            return avgB.CompareTo(avgA);
        });

        // Clear and reset auto-nav
        foreach (var helper in tab) {
                
            if (helper.explicitNavigations != null && helper.explicitNavigations.Count != 0) continue;
            
            helper.explicitNavigations = new List<GamepadNavigation>();

        }

        
        if (rowsHaveSameColumnCount) {
            
            currentIndex = 0;
        
            // Assign navigation across and down
            for (int row = 0; row < rows.Count; row++) {

                var rowItems = rows[row];

                for (int col = 0; col < rowItems.Count; col++) {

                    var currentHelperIndex = rowItems[col].Item2;
                    var currentHelper = tab[currentHelperIndex];
                    
                    // --- LINKING ---

                    // Left
                    if (col > 0) {

                        var leftHelperIndex = rowItems[col - 1].Item2;

                        if (currentHelper.explicitNavigations.TrueForAll(existingNav => existingNav.target != leftHelperIndex)) {
                            currentHelper.explicitNavigations.Add(new GamepadNavigation {
                                direction = GamepadDirection.Left,
                                target = leftHelperIndex
                            });
                        }
                    }

                    // Right
                    if (col < rowItems.Count - 1) {
                        
                        var rightHelperIndex = rowItems[col + 1].Item2;

                        if (currentHelper.explicitNavigations.TrueForAll(existingNav => existingNav.target != rightHelperIndex)) {
                            currentHelper.explicitNavigations.Add(new GamepadNavigation {
                                direction = GamepadDirection.Right,
                                target = rowItems[col + 1].Item2
                            });
                        }

                    }

                    // Up
                    if (row > 0) {

                        var nextRow = rows[row - 1];

                        // Find the first item in the previous row that we can add
                        foreach (var entry in nextRow) {

                            var nextHelperIndex = entry.Item2;
                            var nextHelper = tab[nextHelperIndex];
                            
                            if (nextHelper.explicitNavigations.TrueForAll(existingNav => existingNav.target != currentHelperIndex)) {

                                currentHelper.explicitNavigations.Add(new GamepadNavigation {
                                    direction = GamepadDirection.Up,
                                    target = entry.Item2
                                });
                                break;
                            }
                        }
                    }

                    // Down
                    if (row < rows.Count - 1) {
                        var nextRow = rows[row + 1];

                        // Find the first item in the next row that we can add
                        foreach (var entry in nextRow) {

                            var nextHelperIndex = entry.Item2;
                            var nextHelper = tab[nextHelperIndex];
                            
                            if (nextHelper.explicitNavigations.TrueForAll(existingNav => existingNav.target != currentHelperIndex)) {

                                currentHelper.explicitNavigations.Add(new GamepadNavigation {
                                    direction = GamepadDirection.Down,
                                    target = entry.Item2
                                });
                                break;
                            }
                        }
                    }
                }
            }
        } else { 
            
            currentIndex = 0;

            switch (isVertical) {

                case true:
                    currentIndex = rows[0][0].Item2;
                    break;
                
                case false when isHorizontal:
                    currentIndex = rows[rows.Count - 1][0].Item2;
                    break;

                default:
                    currentIndex = rows[0][0].Item2;
                    break;

            }

            // Assign navigation across and down
            for (int row = 0; row < rows.Count; row++) {

                var rowItems = rows[row];

                for (int col = 0; col < rowItems.Count; col++) {

                    var currentHelperIndex = rowItems[col].Item2;
                    var currentHelper = tab[currentHelperIndex];
                    
                    // --- LINKING ---
                    
                    // Left
                    if (col > 0) {

                        var leftHelperIndex = rowItems[col - 1].Item2;

                        if (currentHelper.explicitNavigations.TrueForAll(existingNav => existingNav.target != leftHelperIndex)) {
                            currentHelper.explicitNavigations.Add(new GamepadNavigation {
                                direction = GamepadDirection.Left,
                                target = leftHelperIndex
                            });
                        }
                        
                    } else if (!isVertical && !isHorizontal && row > 0) {

                        var prevRow = rows[row - 1];

                        int rightIndex = prevRow[prevRow.Count - 1].Item2;

                        var leftHelperIndex = rightIndex;

                        if (currentHelper.explicitNavigations.TrueForAll(existingNav => existingNav.target != leftHelperIndex)) {
                            currentHelper.explicitNavigations.Add(new GamepadNavigation {
                                direction = GamepadDirection.Left,
                                target = leftHelperIndex
                            });
                        }

                    }

                    // Right
                    if (col < rowItems.Count - 1) {
                        
                        var rightHelperIndex = rowItems[col + 1].Item2;

                        if (currentHelper.explicitNavigations.TrueForAll(existingNav => existingNav.target != rightHelperIndex)) {
                            currentHelper.explicitNavigations.Add(new GamepadNavigation {
                                direction = GamepadDirection.Right,
                                target = rowItems[col + 1].Item2
                            });
                        }
                        
                    } else if (!isVertical && !isHorizontal && row < rows.Count - 1) {

                        var nextRow = rows[row + 1];

                        var rightHelperIndex = nextRow[0].Item2;

                        if (currentHelper.explicitNavigations.TrueForAll(existingNav => existingNav.target != rightHelperIndex)) {
                            currentHelper.explicitNavigations.Add(new GamepadNavigation {
                                direction = GamepadDirection.Right,
                                target = rightHelperIndex
                            });
                        }
                        
                    }

                    // Up
                    if (row > 0) {

                        var prevRow = rows[row - 1];

                        if (col < prevRow.Count) {
                            
                            // Directly above
                            var nextHelperIndex = prevRow[col].Item2;
                            var nextHelper = tab[nextHelperIndex];
                            
                            if (currentHelper.explicitNavigations.TrueForAll(existingNav => existingNav.target != nextHelperIndex)) {

                                currentHelper.explicitNavigations.Add(new GamepadNavigation {
                                    direction = GamepadDirection.Up,
                                    target = prevRow[col].Item2
                                });
                                
                            }
                            
                        } else {

                            // No item directly above — find horizontally closest
                            int closestIndex = 0;
                            
                            double minDist = double.MaxValue;
                            
                            for (int i = 0; i < prevRow.Count; i++) {

                                var dist = Vector3.Distance(rowItems[col].Item1, prevRow[i].Item1);

                                if (!(dist < minDist)) continue;

                                minDist = dist;

                                closestIndex = i;
                                
                            }
                            
                            // Closest above
                            var nextHelperIndex = prevRow[closestIndex].Item2;
                            var nextHelper = tab[nextHelperIndex];
                            
                            if (nextHelper.explicitNavigations.TrueForAll(existingNav => existingNav.target != currentHelperIndex)) {

                                currentHelper.explicitNavigations.Add(new GamepadNavigation {
                                    direction = GamepadDirection.Up,
                                    target = prevRow[closestIndex].Item2 
                                });
                                
                            }

                        }
                    }

                    // Down
                    if (row < rows.Count - 1) {

                        var nextRow = rows[row + 1];

                        if (col < nextRow.Count) {
                            
                            // Directly below
                            var nextHelperIndex = nextRow[col].Item2;
                            var nextHelper = tab[nextHelperIndex];
                            
                            if (nextHelper.explicitNavigations.TrueForAll(existingNav => existingNav.target != currentHelperIndex)) {

                                currentHelper.explicitNavigations.Add(new GamepadNavigation {
                                    direction = GamepadDirection.Down,
                                    target = nextRow[col].Item2 
                                });
                                
                            }
                            
                        } else {
                            
                            // No item directly below — find horizontally closest
                            int closestIndex = 0;
                            
                            double minDist = double.MaxValue;
                            
                            for (int i = 0; i < nextRow.Count; i++) {

                                var dist = Vector3.Distance(rowItems[col].Item1, nextRow[i].Item1);

                                if (!(dist < minDist)) continue;

                                minDist = dist;

                                closestIndex = i;

                            }
                            
                            // Closest below
                            var nextHelperIndex = nextRow[closestIndex].Item2;
                            var nextHelper = tab[nextHelperIndex];
                            
                            if (nextHelper.explicitNavigations.TrueForAll(existingNav => existingNav.target != currentHelperIndex)) {

                                currentHelper.explicitNavigations.Add(new GamepadNavigation {
                                    direction = GamepadDirection.Down,
                                    target = nextRow[closestIndex].Item2
                                });
                                
                            }
                            
                        }

                    }
                    
                }
            }
        }

        foreach (var helper in tab) {
                        
            if (helper.explicitNavigations != null && helper.explicitNavigations.Count == 0) {
            
                helper.explicitNavigations = null;

            }

        }

        useAutoSortNavigation = false;
        
    }
    
    public void EnableMouse(RectTransform rect, Canvas parent, Action connected = null, Action<bool> disconnected = null, Action onUpdate = null, Action<Action<bool>> pickupValid = null, Action<Vector2> onLeftStickUpdate = null) {
        
#if UNITY_ANDROID || UNITY_IOS || UNITY_TVOS || UNITY_WEBGL || TVOS

        return;

#endif
        
        playerInput = gameObject.AddComponent<PlayerInput>();

        playerInput.uiInputModule = EventSystem.current.GetComponent<InputSystemUIInputModule>();

        playerInput.actions = InputActionAsset.FromJson(ModFiles.file20);

        playerInput.defaultActionMap = "UIInput";
        
        playerInput.neverAutoSwitchControlSchemes = true;
        
        SetHelpers(gamepadHelperCollection, 0, 0);

        gamepadConnected = connected;
        
        gamepadDisconnected = disconnected;
        
        gamepadUpdate = onUpdate;
        
        gamepadPickUpValid = pickupValid;

        gamepadLeftStickUpdate = onLeftStickUpdate;
        
        canMoveCursor = true;
        
        mainFrame = parent.GetComponent<RectTransform>();
        
        if (cursorRect == null) cursorRect = rect;

        cursorRect.position = Input.mousePosition;

        if (!defaultShowMouseCursor) {

            if (gamepadConnected != null && gamepadDisconnected != null) {

                StartCoroutine(Wait(0.5f, () => { InputSystem.onDeviceChange -= deviceChangeHandler; InputSystem.onDeviceChange += deviceChangeHandler = (device, change) => {

                    switch (change) {

                        case InputDeviceChange.Added: {

                            if (Gamepad.current != null) {

                                StartCoroutine(Wait(0.35f, () => { gamepadConnected(); }));

                            } else {

                                StartCoroutine(Wait(0.35f, () => { gamepadDisconnected(playerInput.actions.enabled); }));

                            }

                            break;

                        }

                        case InputDeviceChange.Removed: {

                            StartCoroutine(Wait(0.35f, () => { gamepadDisconnected(playerInput.actions.enabled); }));

                            break;

                        }

                        default: break;

                    }

                };
                    
                }));

                if (Gamepad.current != null) {
                
                    StartCoroutine(Wait(0.5f, () => { gamepadConnected(); }));
                
                } else {
                
                    StartCoroutine(Wait(0.5f, () => { gamepadDisconnected(playerInput.actions.enabled); }));
                        
                }

            }

        }
        
        ApplyInputActions();

        canvas = parent.rootCanvas;
        
        if (virtualMouse != null && virtualMouse.added) {

            InputSystem.EnableDevice(virtualMouse);

            InputSystem.QueueStateEvent(virtualMouse, new MouseState {
                
                position = Input.mousePosition,
                delta = Input.mouseScrollDelta,
                scroll = Vector2.zero,
                buttons = 0
                
            });
            
            cursorRect.position = new Vector2(cursorRect.position.x, virtualMouse.position.y.ReadValue());

        } else {
            
            virtualMouse = (Mouse) InputSystem.AddDevice("VirtualMouse");
            
            InputSystem.AddDeviceUsage(virtualMouse, "Game");
            
        }


        var controlScheme = GetValue(CONTROLS_SCHEME_KEY, 0);

        switch (controlScheme) {

            case 1:
                PlayerPrefs.SetFloat(CONTROLS_SCHEME_KEY, 1);
                playerInput.actions.devices = new UnityEngine.InputSystem.InputDevice[] { Mouse.current, Keyboard.current, Gamepad.current };
                break;

            case 2:
                PlayerPrefs.SetFloat(CONTROLS_SCHEME_KEY, 2);
                playerInput.actions.devices = new UnityEngine.InputSystem.InputDevice[] { Gamepad.current, Mouse.current, Keyboard.current };
                break;

            default:
                PlayerPrefs.SetFloat(CONTROLS_SCHEME_KEY, 0);
                playerInput.actions.devices = new UnityEngine.InputSystem.InputDevice[] { Mouse.current, Keyboard.current, Gamepad.current };
                break;
        }


        
        previousMouseState = false;
        mouseStateThisFrame = false;
        
        canClick = true;
        
        initialized = true;
        
        playerInput.actions.Enable();

    }
    
    /// <summary>
    /// Disables the gamepad functionality.
    /// </summary>
    public void DisableMouse() {
        
        canMoveCursor = false;
        canNavigate = false;
        initialized = false;
        
        SetHideCursor(false);
        
        DisableInputActions();

        playerInput.actions.Disable();
        
        virtualMouse.MakeCurrent();

        if (!defaultShowMouseCursor && Mouse.current != null) {

            InputSystem.DisableDevice(virtualMouse);
            
            InputSystem.QueueStateEvent(Mouse.current, new MouseState {
                
                position = Input.mousePosition,
                delta = Vector2.zero,
                scroll = Vector2.zero,
                buttons = 0
                
            });
            
        }
        
        if (gamepadHelperCollection != null) {
            
            TurnOffAll();
            
            foreach (var collection in gamepadHelperCollection) {
                
                var helpers = collection.gamepadHelpers; 

                if(helpers == null) continue;
                
                foreach (var item in helpers) {

                    if(item == null) continue;
                    
                    item.originalPos = item.item.transform.position;
                    
                }
                
            }
            
        }

        if (isHoldingItem) {

            gamepadHelperCollection[currentTab].gamepadHelpers[currentIndex].item.TryGetComponent(out IGamepadPickup component);
            
            if (component != null) component.OnGamepadDrop();
            
        }
        
    }
    
    /// <summary>
    /// How the gamepad actually works.
    /// </summary>
    private void UpdateMotion() {
        
        if (virtualMouse == null || !virtualMouse.added) return;
        
        if (Gamepad.current == null) {

            gamepadDisconnected?.Invoke(playerInput.actions.enabled);

            return;

        } else {

            var set = false;
            
            if (setSensitivitySpeed && use.WasPressedThisFrame()) {

                if (use.WasPressedThisFrame()) {
                    
                    set = true;

                    speed = sensitivitySpeed;
                    
                }

            }
            
            if (!set) speed = 500f;
            
            speed += speedIncrease;
            
        }

        if (canMoveCursor) {
            
            var deltaValue = Gamepad.current.rightStick.ReadValue().normalized;
        
            lastPosition += deltaValue * (speed * Time.unscaledDeltaTime);

            if (cursorImage != null) cursorRect.position = ClampedDrag(lastPosition);
            
        }
        
        var leftStick = Gamepad.current.leftStick;

        var stickInput = leftStick.ReadValue();
        
        const float maxY = 0.00008125f;

        if (Mathf.Abs(stickInput.y) <= maxY) { // Removes input cap on Y-Axis

            if (stickInput.x is < .75f and > -.75f && stickInput.y == 0f) {
            
                startNavCount = false;
                
            }
            
        }

        var dPad = Gamepad.current.dpad;
        
        if (dPad.ReadValue() == Vector2.zero) {
            
            startNavCount = false;
                
        }

        if (Gamepad.current.leftStickButton.isPressed || Gamepad.current.dpad.IsPressed()) {
            
            startCloseCount = false;
                
        }
        
        previousMouseState = mouseStateThisFrame;

        mouseStateThisFrame = use.IsPressed();
        
    }
    
    /// <summary>
    /// Returns a clamped position for the cursor from the current canvas.
    /// </summary>
    private Vector2 ClampedDrag(Vector3 position) {

        if (mainFrame != null) {
            
            var mainFrameCenter = mainFrame.anchoredPosition;
            
            var mainFrameSize = mainFrame.rect.size;

            var paddingSize = padding * 2;

            var numA = mainFrameCenter.x - mainFrameSize.x / 2 + paddingSize;
            var numB = mainFrameCenter.x + mainFrameSize.x / 2 - paddingSize;
            var numC = mainFrameCenter.y - mainFrameSize.y / 2 + paddingSize;
            var numD = mainFrameCenter.y + mainFrameSize.y / 2 - paddingSize;
            
            if (canvas.renderMode != RenderMode.ScreenSpaceOverlay) {

                return new Vector2(Mathf.Clamp(position.x, numA, numB), Mathf.Clamp(position.y, numC, numD));
                
            } else {

                var width = Screen.width;
                var height = Screen.height;

                return new Vector2(Mathf.Clamp(position.x, padding, width - padding), Mathf.Clamp(position.y, padding, height - padding));

            }
            
        }
        
        return new Vector2(Mathf.Clamp(position.x, padding, Screen.width - padding), Mathf.Clamp(position.y, padding, Screen.height - padding));

    }
    
    public void CheckToToggleDefaultMouse() {

        if (!defaultShowMouseCursor) return;

        SetShowCursor(Input.GetJoystickNames().Length == 0);

    }
    
    private void SetCursorActive(bool active, bool closing = false) {
        
        if (cursorImage == null) return;

        if (active) {
            
            if (onOrOffPickup) {

                cursorImage.enabled = !isHoldingItem;
                
            } else {
                
                cursorImage.enabled = true;
                
            }

            if (!closing) {
                
                if (gamepadHelperCollection != null && gamepadHelperCollection.Count > 0) {

                    var gamepadHelpers = gamepadHelperCollection[currentTab].gamepadHelpers;
                    
                    if (currentIndex < gamepadHelpers.Count) {

                        SetItemState(isHoldingItem ? GamepadCursorItemState.Pickup : GamepadCursorItemState.Hover, currentIndex);

                        SetCursorColor(needsHighlight && IsCurrentNavigationValid(currentIndex) ? highlightedColor : unhighlightedColor);
                        
                    }
                    
                }

            }
                
        } else {
            
            cursorImage.enabled = false;
            
        }
        
    }
    
    private void SetCursorColor(Color color) {
        
        if (cursorImage == null) return;

        cursorImage.color = color;

    }
    
    public void SetCanMoveCursor(bool active) => canMoveCursor = active;

    public void SetShowCursor(bool value) => showCursor = value;
    
    public void SetHideCursor(bool active) => hideCursor = active;
    
    public void SetDefaultShowMouseCursor(bool active) => defaultShowMouseCursor = active;
    
    public void SetPosition(Vector3 pos) {
        
        if (cursorRect == null) return; 
        
        if (virtualMouse == null || !virtualMouse.added) {
            
            virtualMouse = (Mouse) InputSystem.AddDevice("VirtualMouse");
            
            InputSystem.AddDeviceUsage(virtualMouse, "Game");
            
        }

        transform.GetChild(0).localPosition = pos;

        cursorRect.position = pos;
        lastPosition = ClampedDrag(cursorRect.position);

        InputState.Change(virtualMouse.position, cursorRect.position);
        
    }

    public void SetLocalPosition(Vector2 pos) {

        Rect cursorBounds = cursorRect.rect;
        Vector2 itemPivot = gamepadHelperCollection[currentTab].gamepadHelpers[currentIndex].item.GetComponent<RectTransform>().pivot;

        float width = cursorBounds.width,
              height = cursorBounds.height,
              pivotX = itemPivot.x,
              pivotY = itemPivot.y;


        var localPos = pos + new Vector2(width * pivotX, height * pivotY);
        
        InputState.Change(virtualMouse.position,
            RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, localPos));
        
    }

    public void SetLastPosition(Vector3 pos) {
        
        lastPosition = ClampedDrag(pos);
        
        InputState.Change(virtualMouse.position, RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, pos));
        
    }
    
    public void SetHoldingItem(bool holding) {
        
        isHoldingItem = holding;
        
        SetItemState(holding ? GamepadCursorItemState.Pickup : GamepadCursorItemState.Idle, 0);
        
        if (onOrOffPickup && holding) {

            cursorImage.enabled = false;
            
        } else {
                
            cursorImage.enabled = true;

            SetCursorColor(IsCurrentNavigationValid(currentIndex) ? highlightedColor : unhighlightedColor);
            
        }

    }
    
    public void SetHelpers(List<GamepadCursorHelperCollection> collection, int tab, int index) {

        gamepadHelperCollection = collection;
        
        currentTab = tab;
        currentIndex = index;
        
    }

    public void SetOnOrOffPickup(bool active) => onOrOffPickup = active;
    
    public bool GetCanMoveCursor() => canMoveCursor;
    public float GetCurrentSpeedCheck() => speed;

    public float GetValue(string value, float defaultValue) {
        
        if (PlayerPrefs.HasKey("Reset") && PlayerPrefs.HasKey("Reset Hub")) {
            
            PlayerPrefs.DeleteAll();
            
            PlayerPrefs.SetFloat(value, defaultValue);
            
        } else if(!PlayerPrefs.HasKey(value)) {
            
            PlayerPrefs.SetFloat(value, defaultValue);

        }

        return PlayerPrefs.GetFloat(value);

    }

    public RectTransform GetCursorRect() => cursorRect;

    private void AddPlayerVisualizer(bool isValid) {

        var pv = gameObject.AddComponent<PlayerVisualizer>();

        pv.transform.name = "PlayerVisualizer";

        pv.transform.position = transform.position + new Vector3(0.01f, 0);

        pv.followingRectTransform = cursorRect;

        var sortingOrder = 16001;
        
        if (!isValid) {

            sortingOrder = mainFrame.GetComponent<Canvas>().sortingOrder - 1;
            
        }

        pv.ChangeSortOrder(sortingOrder);

    }

    public bool IsGamePadConnected() {

        if (gamepadConnected != null && gamepadDisconnected != null) {

            if (!gamepadDetected) {

                gamepadDisconnected.Invoke(false);

                return false;

            }

            return true;

        }

        return false;

    }

    public bool IsHoldingItem() => isHoldingItem;
    
    public Vector3 CurrentPosition() => cursorRect.position;
    
    public bool UseButtonClicked() {

        return canClick & mouseStateThisFrame & !previousMouseState;
        
    }
    
    public bool UseButtonClickedThisFrame() {

        return mouseStateThisFrame;
        
    }
    
    public GameObject[] GetItems() {
        
        if (gamepadHelperCollection != null) {

            gamepadHelperCollection[currentTab].gamepadHelpers.TrimExcess();

            GameObject[] items = {};
            
            foreach (var helper in gamepadHelperCollection[currentTab].gamepadHelpers) {
                
                Array.Resize(ref items, items.Length + 1);

                items[^1] = helper.item;

            }

            return items;

        }

        return null;
        
    }
    
    public bool InAnimation() {
        
        for (int i = 0; i < transform.childCount; i++) {
            
            var child = transform.GetChild(i);
            
            if (gamepadConnected == null) {
                
                if (child.transform.name != "Virtual Mouse && End State (Optional)" && child.gameObject.activeSelf) {
                    
                    return true;

                }
                
            } else {
                
                if ((child.transform.name != "Virtual Mouse" && child.transform.name != "PlayerVisualizer") && child.gameObject.activeSelf) {
                    
                    return true;

                }
                
            }

        }

        return false;

    }

    public bool IsClosing() => isClosing;

    public void DisableClose(bool disable) => disableClose = disable;
    
    public void DisableClicking(bool disable) => disableClicking = disable;

    public void SetItemState(GamepadCursorItemState state, int index) {

        if (gamepadHelperCollection == null) return;
        
        if (index < gamepadHelperCollection[currentTab].gamepadHelpers.Count) {

            var helper = gamepadHelperCollection[currentTab].gamepadHelpers[index];

            helper.itemState = state;

            switch (currentTab) {
                
                case 0: {
                    
                    if (currentTab == 0) {

                        foreach (var cHelper in gamepadHelperCollection[currentTab].gamepadHelpers) {

                            if (!cHelper.item.TryGetComponent(out GamepadRecruitButtonScript component)) continue;
                    
                            component.SetOn(cHelper.itemState is GamepadCursorItemState.Hover or GamepadCursorItemState.Pickup);

                        }

                    }

                    var tab = gamepadHelperCollection[currentTab].gamepadHelpers;

                    for (var i = 1; i < tab.Count; i++) {

                        var cHelper = tab[i];

                        if (!cHelper.item.TryGetComponent(out GamepadEmailButtonScript component)) continue;
                        
                        component.SetOn(cHelper.itemState is GamepadCursorItemState.Hover or GamepadCursorItemState.Pickup);

                    }

                    break;

                }
                
                case 1: {

                    switch (state) {
                        
                        case GamepadCursorItemState.Locked: {
                            
                            // blocked out, yellow - locked
                            
                            var locked = helper.item.transform.GetChild(2).gameObject;

                            locked.SetActive(true);

                            helper.item.transform.GetChild(0).gameObject.SetActive(false);
                            helper.item.transform.GetChild(1).gameObject.SetActive(false);
                            helper.item.transform.GetChild(3).gameObject.SetActive(false);
                            
                            break;

                        }

                        case GamepadCursorItemState.Empty: {
                            
                            // blocked out, gray - empty
                            
                            var empty = helper.item.transform.GetChild(1).gameObject;

                            empty.SetActive(true);
                            
                            helper.item.transform.GetChild(0).gameObject.SetActive(false);
                            helper.item.transform.GetChild(2).gameObject.SetActive(false);
                            helper.item.transform.GetChild(3).gameObject.SetActive(false);
                            
                            break;

                        }
                        
                        case GamepadCursorItemState.Pickup: {

                            // dark blue - pickup state

                            // highlight gray_outline
                            
                            helper.item.transform.GetChild(3).gameObject.SetActive(true);
                            
                            helper.item.transform.GetChild(0).gameObject.SetActive(false);
                            helper.item.transform.GetChild(1).gameObject.SetActive(false);
                            helper.item.transform.GetChild(2).gameObject.SetActive(false);
                            
                            for (var i = 1; i < helper.item.transform.GetChild(3).childCount; i++) {

                                var child = helper.item.transform.GetChild(3).GetChild(i);

                                if (child.name != "CAMERA BORDER") continue;
                                
                                child.GetChild(0).gameObject.SetActive(false);
                                        
                                child.GetChild(1).gameObject.SetActive(true);
                                child.GetChild(2).GetChild(1).gameObject.SetActive(true);

                            }
                            
                            break;

                        }

                        default: {
                            
                            // highlight gray_outline and outline
                            
                            helper.item.transform.GetChild(0).gameObject.SetActive(true);
                            
                            helper.item.transform.GetChild(1).gameObject.SetActive(false);
                            helper.item.transform.GetChild(2).gameObject.SetActive(false);
                            helper.item.transform.GetChild(3).gameObject.SetActive(false);
                            
                            break;

                        }

                    }

                    break;
                    
                }

                case 2: {

                    foreach (var cHelper in gamepadHelperCollection[currentTab].gamepadHelpers) {

                        if (!cHelper.item.TryGetComponent(out GamepadGachaSkinButtonScript component)) continue;
                    
                        component.SetOn(cHelper.itemState is GamepadCursorItemState.Hover or GamepadCursorItemState.Pickup);

                    }

                    break;

                }
                
            }

        }
        
    }

    public bool IsItemLocked(GameObject item) {
        
        var activeCollection = gamepadHelperCollection[currentTab];
        
        if (activeCollection == null) return true;
        
        var gamepadHelpers = activeCollection.gamepadHelpers;

        if (gamepadHelpers.Count == 0) return true;

        foreach (var gamepadHelper in gamepadHelpers) {

            if (!gamepadHelper.item.Equals(item)) continue;

            return gamepadHelper.itemState is GamepadCursorItemState.Locked or GamepadCursorItemState.Pickup;

        }

        return true;

    }

    public bool IsItemBeingHeld() => gamepadHelperCollection[currentTab].gamepadHelpers[currentIndex].itemState is GamepadCursorItemState.Pickup;
    
    public void TurnOffAllItems(bool reset) {
        
        if (gamepadHelperCollection == null) return;

        var checkTab = currentTab != 2 ? 0 : 2;
        
        foreach (var helper in gamepadHelperCollection[checkTab].gamepadHelpers) {

            if (helper.item == null) continue;

            if (checkTab == 0 && helper.itemState is not (GamepadCursorItemState.Locked or GamepadCursorItemState.Empty or GamepadCursorItemState.Unusable)) {
                
                helper.itemState = reset ? GamepadCursorItemState.Idle : GamepadCursorItemState.Off;

            } else {

                helper.itemState = reset ? GamepadCursorItemState.Idle : GamepadCursorItemState.Off;
                
            }

        }

    }

    public void SetOriginalPosition() {

        var tab = currentTab == 0 ? 1 : 0;
        
        if (gamepadHelperCollection == null) return;
        
        if (gamepadHelperCollection[tab].gamepadHelpers == null) return;
        
        foreach (var helper in gamepadHelperCollection[tab].gamepadHelpers) {

            helper.item.transform.position = helper.originalPos;

        }
        
    }
    
    private IEnumerator Wait(float wait, Action action) {
        
        yield return new WaitForSecondsRealtime(wait);

        if (action == null) yield break;
        
        action();
        
    }

    public partial interface IGamepadCursor {
        
        public void OnGamepadConnected();
        public void OnGamepadDisconnected(bool closingPanel);

    }

    public partial interface IGamepadCursorUpdate {
        
        public void OnGamepadUpdate();
        
    }

    public interface IGamepadPickup {
        
        public void OnGamepadPickupValid(Action<bool> callback);
        
        public IEnumerator OnGamepadPickupValidDelay(Action<bool> callback);
        
        public void OnGamepadDrop();
        
    }

}
