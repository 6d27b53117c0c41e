/*
 * Serializable pairing of one Keybind value with the Unity KeyCode assigned to it.
 */
using System;
using Managers.PlayerManagers;
using UnityEngine;

namespace Objects
{
    [Serializable]
    public class KeyBindCodeMapping
    {
        public Keybind keybind;
        public KeyCode keycode;
    }
}
