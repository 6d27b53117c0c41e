// Stand-in for Unity's Input System: PlayerInput (enables its action asset's current map while enabled and
// follows the control scheme of the device last used).
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.UI;

namespace UnityEngine.InputSystem
{
    public class PlayerInput : MonoBehaviour
    {
        private static readonly List<PlayerInput> active = new List<PlayerInput>();
        private InputActionMap map;

        [SerializeField] private InputActionAsset m_Actions;
        [SerializeField] private string m_DefaultActionMap;

        public InputActionAsset actions
        {
            get => m_Actions;
            set
            {
                map?.Disable();
                map = null;
                m_Actions = value;
                if (active.Contains(this)) Activate();
            }
        }

        public string defaultActionMap { get => m_DefaultActionMap; set => m_DefaultActionMap = value; }

        /// <summary>The devices the player plays with: the plugged-in gamepad, keyboard and mouse.</summary>
        public Utilities.ReadOnlyArray<InputDevice> devices
        {
            get
            {
                // Every current gamepad, keyboard and mouse is returned for every PlayerInput,
                // whereas Unity lists only the devices paired to this player.
                var list = new List<InputDevice>();
                if (Gamepad.current != null) list.Add(Gamepad.current);
                if (Keyboard.current != null) list.Add(Keyboard.current);
                if (Mouse.current != null) list.Add(Mouse.current);
                return new Utilities.ReadOnlyArray<InputDevice>(list.ToArray());
            }
        }
        public bool neverAutoSwitchControlSchemes { get; set; }
        public string currentControlScheme { get; private set; }
        public InputSystemUIInputModule uiInputModule { get; set; }
        public event Action<PlayerInput> onControlsChanged;

        // Setting it disables the map in use and enables the new one.
        public InputActionMap currentActionMap
        {
            get => map;
            set
            {
                map?.Disable();
                map = value;
                if (active.Contains(this)) map?.Enable();
            }
        }

        private void OnEnable()
        {
            active.Add(this);
            if (active.Count == 1) EngineLoop.FrameEnded += FollowDevices;
            Activate();
        }

        private void OnDisable()
        {
            active.Remove(this);
            if (active.Count == 0) EngineLoop.FrameEnded -= FollowDevices;
            map?.Disable();
        }

        private void Activate()
        {
            if (m_Actions == null) return;
            if (map == null && !string.IsNullOrEmpty(m_DefaultActionMap)) map = m_Actions.FindActionMap(m_DefaultActionMap);
            map?.Enable();
            foreach (var scheme in m_Actions.schemeList)
                if (scheme.SupportedBy(InputSystem.deviceList)) { currentControlScheme = scheme.name; break; }
        }

        // After a frame, an action performed from a device outside the current scheme moves the player to a
        // scheme that device can use.
        private static void FollowDevices()
        {
            // Every enabled PlayerInput can switch schemes here, whereas Unity auto-switches
            // control schemes only while a single PlayerInput exists.
            foreach (var p in active.ToArray())
            {
                if (p.m_Actions == null || p.neverAutoSwitchControlSchemes) continue;
                foreach (var a in p.m_Actions)
                {
                    var device = a.WasPerformedThisFrame() ? a.activeControl?.device : null;
                    if (device == null) continue;
                    var schemes = p.m_Actions.schemeList;
                    var current = schemes.Find(s => s.name == p.currentControlScheme);
                    if (current.name != null && current.requiredDevices.Exists(r => device.IsLayout(r.Trim('<', '>')))) break;
                    var next = schemes.Find(s => s.requiredDevices.Exists(r => device.IsLayout(r.Trim('<', '>'))));
                    if (next.name == null) break;
                    p.currentControlScheme = next.name;
                    p.onControlsChanged?.Invoke(p);
                    break;
                }
            }
        }
    }
}
