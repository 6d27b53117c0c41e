/*
 * Shows an input action's binding on world-space sprites and text, as a circle icon, a box icon or
 * plain text. It works like ControllerBindShower, but reads the binding at bindingIndex, uses
 * short readable names and keeps its own entry and reference lists. It also picks a gamepad symbol
 * before a keyboard one, whatever the current control type is. previousBinding caches the drawn
 * name; ResetBind, UpdateKeybindObject and Initialize overwrite it so UpdateBind redraws.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using TMPro;

/// <summary>
/// This script is used to show keyboard or controller binds based on the player's current setting.
/// </summary>
public partial class WorldControllerBindShower : MonoBehaviour
{
    [SerializeField] private InputActionReference inputActionReference = null!;
    /// <summary>
    /// Must be a valid index into the action's bindings; every binding read uses it, including the
    /// matching in Initialize.
    /// </summary>
    [SerializeField, Range(0, 10)] private int bindingIndex;
    [SerializeField] private GameObject circleContainer = null!;
    [SerializeField] private SpriteRenderer circleSymbol = null!;
    [SerializeField] private TMP_Text circleText = null!;
    [SerializeField] private GameObject boxContainer = null!;
    [SerializeField] private TMP_Text boxText = null!;
    [SerializeField] private GameObject noContainer = null!;
    [SerializeField] private SpriteRenderer noSymbol = null!;
    [SerializeField] private List<ControllerBindUI> controllerUIs = null!;
    [SerializeField] private List<InputActionReference> inputActionReferences = null!;
    private string previousBinding;
    private bool usingController = false;

    void Awake()
    {
        UpdateBind();
    }

    void OnEnable()
    {
        // Unlike Awake, enabling forces a redraw by overwriting the cache first.
        ResetBind();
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
        previousBinding = "reset";
        UpdateBind();
    }

    private void UpdateKeybindObject()
    {
        // The raw path plus a suffix normally differs from the readable name, so Update forces a
        // redraw each frame.
        previousBinding =
            $"{inputActionReference.action.bindings[bindingIndex].effectivePath}_reset";
        UpdateBind();
    }

    private void UpdateBind()
    {
        // OmitDevice plus UseShortNames gives the readable name that is both the cached value and
        // the keyId looked up in controllerUIs.
        string rebindPath = InputControlPath.ToHumanReadableString(
            inputActionReference.action.bindings[bindingIndex].effectivePath,
            InputControlPath.HumanReadableStringOptions.OmitDevice | InputControlPath.HumanReadableStringOptions.UseShortNames);

        string newBinding = rebindPath;

        if (previousBinding == newBinding)
            return;

        previousBinding = newBinding;

        bool foundSymbol = false;

        // Gives the default entry, with no sprite, when no entry matches; the fallback text is shown then.
        var controllerBind = UseSprite(newBinding);
        // The gamepad entry is tried first (circle, then square), then the keyboard entry; the
        // current control type plays no part.
        if (controllerBind.useSprite)
        {
            var gamepadController = controllerBind.GetGamepadBind();
            var keyboardController = controllerBind.GetKeyboardBind();

            if (gamepadController.useCircle)
            {
                foundSymbol = true;
                TurnOnContainer((int)ContainerType.CIRCLE);
                circleSymbol.sprite = gamepadController.GetSymbol();
                circleText.SetText(gamepadController.bindText);
            }
            else if (gamepadController.useSquare)
            {
                foundSymbol = true;
                TurnOnContainer((int)ContainerType.BOX);
                circleSymbol.sprite = gamepadController.GetSymbol();
                boxText.SetText(gamepadController.bindText);
            }
            else if (keyboardController.useCircle)
            {
                foundSymbol = true;
                TurnOnContainer((int)ContainerType.CIRCLE);
                circleSymbol.sprite = keyboardController.GetSymbol();
                circleText.SetText(keyboardController.bindText);
            }
            else if (keyboardController.useSquare)
            {
                foundSymbol = true;
                TurnOnContainer((int)ContainerType.BOX);
                circleSymbol.sprite = keyboardController.GetSymbol();
                boxText.SetText(keyboardController.bindText);
            }
        }

        if (!foundSymbol)
        {
            TurnOnContainer((int)ContainerType.NONE);
            boxText.SetText(rebindPath);
        }
    }

    private ControllerBindUI UseSprite(string id)
    {
        // List.Find returns the first entry whose keyId equals id.
        return controllerUIs.Find(c => c.keyId == id);
    }

    private void TurnOnContainer(int container)
    {
        // Hides all three containers first so at most one is active; a value other than 0, 1 or 2
        // leaves all hidden.
        TurnOffContainers();

        switch (container)
        {
            case 0:
                circleContainer.SetActive(true);
                break;
            case 1:
                boxContainer.SetActive(true);
                break;
            case 2:
                noContainer.SetActive(true);
                break;
        }
    }

    private void TurnOffContainers()
    {
        circleContainer.SetActive(false);
        boxContainer.SetActive(false);
        noContainer.SetActive(false);
    }

    /// <summary>
    /// With no reference list, id must be a GUID string for an action in the current map, and the
    /// reference is kept. Otherwise id is a raw binding path, and the first reference whose binding
    /// at bindingIndex has that path replaces it. If none matches, an error is logged and nothing
    /// redraws.
    /// </summary>
    public void Initialize(string id)
    {
        string newBinding;
        if (inputActionReferences == null)
        {
            var actionId = new System.Guid(id);
            var map = inputActionReference.action.actionMap;
            newBinding = map.FindAction(actionId).bindings[bindingIndex].effectivePath;
        }
        else
        {
            newBinding = id;
        }

        // Cleared so the final UpdateBind redraws.
        previousBinding = "";

        if (inputActionReferences != null)
        {
            InputActionReference found = null;
            foreach (var reference in inputActionReferences)
            {
                if (reference.action.bindings[bindingIndex].effectivePath == newBinding)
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
}
