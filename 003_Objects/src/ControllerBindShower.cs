/*
 * Shows the current key or button for an input action as a circle icon, a box icon or plain text,
 * chosen by the player's current control type. Awake, OnEnable, Update and both Initialize
 * overloads lead into UpdateBind. UpdateBind reads the action's first binding, turns it into a
 * readable name and looks that name up in bindData. previousBinding caches the last name drawn so
 * UpdateBind can skip a redraw; callers that need a redraw first overwrite it with a value that
 * will not match. TurnOnContainer keeps at most one of the three display containers active.
 */
using Managers.GameManagers;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using ControlType = MapleUtils.ControlType;

/// <summary>
/// This script is used to show keyboard or controller binds based on the player's current setting.
/// </summary>
public partial class ControllerBindShower : MonoBehaviour
{
    [SerializeField] private InputActionReference inputActionReference = null!;
    [SerializeField] private bool staticSize;
    [SerializeField] private bool runUpdate;
    [SerializeField] private CanvasGroup canvasGroup = null!;
    [SerializeField] private Image circleContainer = null!;
    [SerializeField] private Image circleSymbol = null!;
    [SerializeField] private TextMeshProUGUI circleText = null!;
    [SerializeField] private Image boxContainer = null!;
    [SerializeField] private TextMeshProUGUI boxText = null!;
    [SerializeField] private GameObject noContainer = null!;
    [SerializeField] private Image noSymbol = null!;
    [SerializeField] private ControllerBindData bindData = null!;
    private string previousBinding;

    void Awake()
    {
        UpdateBind();
    }

    void OnEnable()
    {
        UpdateBind();
    }

    void OnDisable()
    {
        ResetBind();
    }

    private void Update()
    {
        UpdateKeybindObject();
    }

    private void ResetBind()
    {
        // A value unlike any readable name forces UpdateBind to redraw.
        previousBinding = "reset";
        UpdateBind();
    }

    private void UpdateKeybindObject()
    {
        // The raw path plus a suffix normally differs from the readable name UpdateBind computes,
        // so this forces a rebuild every frame.
        previousBinding = inputActionReference.action.bindings[0].effectivePath + "_reset";
        UpdateBind();
    }

    private void UpdateBind()
    {
        // OmitDevice drops the device part of the path. The resulting readable name is both the
        // cached value and the id looked up against keyId in bindData.
        string rebindPath = InputControlPath.ToHumanReadableString(
            inputActionReference.action.bindings[0].effectivePath,
            InputControlPath.HumanReadableStringOptions.OmitDevice);

        string newBinding = rebindPath;

        if (previousBinding == newBinding)
            return;

        previousBinding = newBinding;

        bool foundSymbol = false;

        // Only GAMEPAD and KEYBOARD get symbols; any other control type, or an entry without a
        // sprite, falls through to the text display below.
        var curControlType = GameManager.Instance.PlayerInputProvider.CurrentControlType;
        if (bindData.DoesBindUseSprite(newBinding, out var controllerBind))
        {
            if (curControlType == ControlType.GAMEPAD)
            {
                var gamepadController = controllerBind.GetGamepadBind();
                // Circle takes priority over square when an entry sets both.
                if (gamepadController.useCircle)
                {
                    foundSymbol = true;
                    TurnOnContainer((int)ContainerType.CIRCLE);
                    circleSymbol.sprite = gamepadController.GetSymbol();
                    // SetNativeSize resizes the image to the new sprite's pixel size.
                    if (staticSize)
                        circleSymbol.SetNativeSize();
                    circleText.SetText(gamepadController.bindText);
                }
                else if (gamepadController.useSquare)
                {
                    foundSymbol = true;
                    TurnOnContainer((int)ContainerType.BOX);
                    boxContainer.sprite = gamepadController.GetSymbol();
                    if (staticSize)
                        boxContainer.SetNativeSize();
                    boxText.SetText(gamepadController.bindText);
                }
            }
            else if (curControlType == ControlType.KEYBOARD)
            {
                var keyboardController = controllerBind.GetKeyboardBind();
                if (keyboardController.useCircle)
                {
                    foundSymbol = true;
                    TurnOnContainer((int)ContainerType.CIRCLE);
                    circleSymbol.sprite = keyboardController.GetSymbol();
                    if (staticSize)
                        circleSymbol.SetNativeSize();
                    circleText.SetText(keyboardController.bindText);
                }
                else if (keyboardController.useSquare)
                {
                    foundSymbol = true;
                    TurnOnContainer((int)ContainerType.BOX);
                    boxContainer.sprite = keyboardController.GetSymbol();
                    if (staticSize)
                        boxContainer.SetNativeSize();
                    boxText.SetText(keyboardController.bindText);
                }
            }
        }

        // Without a symbol, the readable binding name itself is written to boxText.
        if (!foundSymbol)
        {
            TurnOnContainer((int)ContainerType.NONE);
            boxText.SetText(rebindPath);
        }
    }

    private void TurnOnContainer(int container)
    {
        // Turning every container off first means a switch from circle to box never leaves both
        // visible; a value other than 0, 1 or 2 leaves all three off.
        TurnOffContainers();

        switch (container)
        {
            case 0:
                circleContainer.gameObject.SetActive(true);
                break;
            case 1:
                boxContainer.gameObject.SetActive(true);
                break;
            case 2:
                noContainer.gameObject.SetActive(true);
                break;
        }
    }

    private void TurnOffContainers()
    {
        circleContainer.gameObject.SetActive(false);
        // Clears each image's drawn geometry as well as hiding it.
        circleContainer.canvasRenderer.Clear();

        boxContainer.gameObject.SetActive(false);
        boxContainer.canvasRenderer.Clear();

        noContainer.SetActive(false);
        noSymbol.canvasRenderer.Clear();
    }

    /// <summary>
    /// Sets the group alpha to the alpha of the nearest parent Button's highlighted color, or 1
    /// when there is no Button; UnHighlightBind does the same with the normal color.
    /// </summary>
    public void HighlightBind()
    {
        Button button = gameObject.GetComponentInParent<Button>();
        canvasGroup.alpha = button != null
            ? button.colors.highlightedColor.a
            : 1;
    }

    public void UnHighlightBind()
    {
        Button button = gameObject.GetComponentInParent<Button>();
        canvasGroup.alpha = button != null
            ? button.colors.normalColor.a
            : 1;
    }

    /// <summary>
    /// If bindData has no reference list, id must be a GUID string for an action in the current
    /// action's map (other strings throw), and the current reference stays. Otherwise id is a raw
    /// binding path; the first reference whose first binding has that path replaces the current
    /// one. If none matches, an error is logged and nothing is redrawn.
    /// </summary>
    public void Initialize(string id)
    {
        var inputActionReferences = bindData.inputActionReferences;

        string newBinding;
        if (inputActionReferences == null)
        {
            var actionId = new System.Guid(id);
            var map = inputActionReference.action.actionMap;
            newBinding = map.FindAction(actionId).bindings[0].effectivePath;
        }
        else
        {
            newBinding = id;
        }

        // Clears the cache so the UpdateBind call below redraws.
        previousBinding = "";

        if (inputActionReferences != null)
        {
            InputActionReference found = null;
            foreach (var reference in inputActionReferences)
            {
                if (reference.action.bindings[0].effectivePath == newBinding)
                {
                    found = reference;
                    break;
                }
            }
            if (found == null)
            {
                Debug.LogError($"Could not find input action reference for binding {newBinding}");
                return;
            }
            inputActionReference = found;
        }

        if (inputActionReference == null)
        {
            Debug.LogError($"Could not find input action reference for binding {newBinding}");
            return;
        }

        UpdateBind();
    }

    public void Initialize(InputActionReference input)
    {
        // Swaps the action and clears the cache so the new binding is drawn at once.
        inputActionReference = input;

        previousBinding = "";

        UpdateBind();
    }
}
