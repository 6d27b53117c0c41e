/*
 * Decides which controller task prompts to show from the connected input devices, and turns them
 * on or off. OnEnable rebuilds UINeeded from MasterUIList and activates each key through
 * Internal_AddUI; AddUI and RemoveUI let callers change one key later. For entries with sprite
 * alternatives, it shows or hides sprites and makes an override device current. Other entries
 * toggle the parent object of their sprite.
 */
using Managers.GameManagers;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public partial class ControllerUITaskManager : MonoBehaviour
{
    [SerializeField] private List<string> UINeeded = new List<string>();

    [SerializeField] private ControllerUITaskData MasterUIList;

    void OnEnable()
    {
        // Rebuilt on every enable, so keys added through AddUI before a disable are dropped.
        UINeeded = new List<string>();

        foreach (ControllerUI info in MasterUIList.UIList)
        {
            bool foundController = false;
            // Name matching is a case-sensitive substring test, so any device whose name contains
            // a listed controller name counts.
            foreach (UnityEngine.InputSystem.InputDevice device in UnityEngine.InputSystem.InputSystem.devices)
            {
                foreach (string controllerName in info.controllerNames)
                {
                    if (device.name.Contains(controllerName))
                    {
                        foundController = true;
                        break;
                    }
                }

                if (foundController)
                {
                    break;
                }
            }

            // An entry is needed when none of its controllers is connected, or when one is
            // connected and a device matching an override name is also present. Each entry adds
            // its key at most once here.
            if (!foundController)
            {
                UINeeded.Add(info.key);
                continue;
            }

            bool overrideFound = false;
            foreach (string overrideControl in info.overrideControllerNames)
            {
                foreach (UnityEngine.InputSystem.InputDevice device in UnityEngine.InputSystem.InputSystem.devices)
                {
                    if (device.name.Contains(overrideControl))
                    {
                        UINeeded.Add(info.key);
                        overrideFound = true;
                        break;
                    }
                }

                if (overrideFound)
                {
                    break;
                }
            }
        }

        foreach (string key in UINeeded)
        {
            Internal_AddUI(key);
        }

    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Calls UpdateSprite/UpdateText on keybind sprites that use the provided key.
    /// </summary>
    /// <param name="key"> Key value of sprite controls to update </param>
    public void AddUI(string key)
    {
        // Duplicates are kept; RemoveUI removes one occurrence per call.
        UINeeded.Add(key);

        Internal_AddUI(key);
    }

    private void Internal_AddUI(string key)
    {
        ControllerUI newUI = MasterUIList.GetUI(key);

        // For entries with sprite alternatives, every alternative is hidden and the first override
        // device found becomes current. With no override device, the main sprite is shown instead,
        // so an entry with no override names shows its main sprite.
        if (newUI.spriteAlternatives != null && newUI.spriteAlternatives.Count > 0)
        {
            newUI.ActivateUI();

            bool otherControllerWasEnabled = false;
            foreach (var name in newUI.overrideControllerNames)
            {
                foreach (var alternative in newUI.spriteAlternatives)
                {
                    alternative.gameObject.SetActive(false);
                }

                var device = GameManager.Instance.InputManager.FindDevice(name);
                if (device != null)
                {
                    otherControllerWasEnabled = true;
                    device.MakeCurrent();
                    break;
                }
            }

            if (!otherControllerWasEnabled)
            {
                foreach (var alternative in newUI.spriteAlternatives)
                {
                    alternative.gameObject.SetActive(false);
                }

                newUI.sprite.gameObject.SetActive(true);
            }

            return;
        }

        // Without alternatives, the prompt is the sprite's parent object, activated after
        // ActivateUI.
        GameObject UITask = newUI.sprite.gameObject.transform.parent.gameObject;

        newUI.ActivateUI();
        UITask.SetActive(true);

    }

    public void RemoveUI(string key)
    {
        UINeeded.Remove(key);

        ControllerUI newUI = MasterUIList.GetUI(key);

        // With alternatives, the main sprite ends hidden. The exception is when no override device
        // is found and DetectController reports a PS4; then the alternatives are hidden and the
        // main sprite is shown.
        if (newUI.spriteAlternatives != null && newUI.spriteAlternatives.Count > 0)
        {
            newUI.sprite.gameObject.SetActive(true);

            bool otherControllerWasEnabled = false;
            foreach (var name in newUI.overrideControllerNames)
            {
                newUI.sprite.gameObject.SetActive(false);

                var device = GameManager.Instance.InputManager.FindDevice(name);
                if (device != null)
                {
                    otherControllerWasEnabled = true;
                    device.MakeCurrent();
                    break;
                }
            }

            if (!otherControllerWasEnabled)
            {
                newUI.sprite.gameObject.SetActive(false);

                var controller = MapleUtils.Controllers.DetectController();
                if(controller == MapleUtils.ControllerType.PS4)
                {
                    foreach (var alternative in newUI.spriteAlternatives)
                    {
                        alternative.gameObject.SetActive(false);
                    }

                    newUI.sprite.gameObject.SetActive(true);
                }
            }

            return;
        }

        // Hides the sprite and its parent; UINeeded.Remove above drops only the first matching
        // key.
        GameObject controllerTaskUI = newUI.sprite.gameObject.transform.parent.gameObject;

        newUI.sprite.gameObject.SetActive(false);
        controllerTaskUI.SetActive(false);
    }
}
