/*
 * Holds bind display entries and action references that the bind shower components search.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class ControllerBindData : RaldeTra
{
    public List<ControllerBindUI> controllerUIs;
    public List<InputActionReference> inputActionReferences;

    /// <summary>
    /// Returns true at the first entry whose keyId equals id and that uses a sprite. Otherwise it
    /// returns false and leaves the last matching entry, or default, in controllerBind.
    /// </summary>
    public bool DoesBindUseSprite(string id, out ControllerBindUI controllerBind)
    {
        controllerBind = default;

        foreach (var keybind in controllerUIs)
        {
            if (keybind.keyId != id)
                continue;

            controllerBind = keybind;
            if (keybind.useSprite)
            {
                return true;
            }
        }

        return false;
    }
}
