// Stand-in for Unity's Input System: action maps, the action asset (read from its JSON form: "maps" with
// "actions" and "bindings", and "controlSchemes") and references to actions.
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    public class InputActionMap : IEnumerable<InputAction>, IDisposable
    {
        internal readonly List<InputAction> actionList = new List<InputAction>();

        public InputActionMap(string name = null) { this.name = name; }

        public string name { get; internal set; }
        public Guid id { get; internal set; } = Guid.NewGuid();
        public InputActionAsset asset { get; internal set; }
        public ReadOnlyArray<InputDevice>? devices { get; set; }
        public bool enabled => actionList.Exists(a => a.enabled);
        public ReadOnlyArray<InputAction> actions => new ReadOnlyArray<InputAction>(actionList.ToArray());

        public ReadOnlyArray<InputBinding> bindings
        {
            get
            {
                var all = new List<InputBinding>();
                // Bindings are gathered action by action, so they come out grouped in action
                // order; Unity's map keeps one binding array in the order the bindings were
                // defined or read.
                foreach (var a in actionList) all.AddRange(a.bindingList);
                return new ReadOnlyArray<InputBinding>(all.ToArray());
            }
        }

        public void Enable() { foreach (var a in actionList) a.Enable(); }
        public void Disable() { foreach (var a in actionList) a.Disable(); }
        public void Dispose() => Disable();

        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            var found = actionList.Find(a => string.Equals(a.name, actionNameOrId, StringComparison.OrdinalIgnoreCase) || a.id.ToString() == actionNameOrId.Trim('{', '}'));
            if (found == null && throwIfNotFound) throw new ArgumentException($"No action '{actionNameOrId}' in map '{name}'", nameof(actionNameOrId));
            return found;
        }

        public InputAction FindAction(Guid id) => actionList.Find(a => a.id == id);

        public InputAction AddAction(string name, InputActionType type = default, string binding = null, string interactions = null,
            string processors = null, string groups = null, string expectedControlLayout = null)
        {
            // The groups argument is dropped here and binding goes only to the InputAction
            // constructor; Unity's AddAction puts groups on the binding it adds, and throws when
            // the map already has an action of that name, which this stub lets through.
            var action = new InputAction(name, type, binding, interactions, processors, expectedControlLayout) { actionMap = this };
            actionList.Add(action);
            return action;
        }

        public IEnumerator<InputAction> GetEnumerator() => actionList.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public override string ToString() => name;
    }

    internal struct InputControlScheme
    {
        internal string name;
        internal List<string> requiredDevices;

        // Usable when every device it requires is present.
        internal bool SupportedBy(IList<InputDevice> devices) =>
            requiredDevices.TrueForAll(path => InputSystem.deviceList.Exists(d => devices.Contains(d) && d.IsLayout(path.Trim('<', '>'))));
    }

    public class InputActionAsset : ScriptableObject, IEnumerable<InputAction>
    {
        internal readonly List<InputActionMap> mapList = new List<InputActionMap>();
        internal readonly List<InputControlScheme> schemeList = new List<InputControlScheme>();

        public ReadOnlyArray<InputDevice>? devices { get; set; }
        public bool enabled => mapList.Exists(m => m.enabled);

        public InputAction this[string actionNameOrId] =>
            FindAction(actionNameOrId) ?? throw new KeyNotFoundException($"Cannot find action '{actionNameOrId}' in '{name}'");

        public void Enable() { foreach (var m in mapList) m.Enable(); }
        public void Disable() { foreach (var m in mapList) m.Disable(); }
        public bool Contains(InputAction action) => action?.actionMap?.asset == this;

        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
        {
            var found = mapList.Find(m => string.Equals(m.name, nameOrId, StringComparison.OrdinalIgnoreCase) || m.id.ToString() == nameOrId.Trim('{', '}'));
            if (found == null && throwIfNotFound) throw new ArgumentException($"Cannot find action map '{nameOrId}' in '{name}'", nameof(nameOrId));
            return found;
        }

        // "Action", "Map/Action" or an action id.
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            InputAction found = null;
            int slash = actionNameOrId.IndexOf('/');
            if (slash > 0)
                found = FindActionMap(actionNameOrId.Substring(0, slash))?.FindAction(actionNameOrId.Substring(slash + 1));
            foreach (var m in mapList)
                found = found ?? m.FindAction(actionNameOrId);
            if (found == null && throwIfNotFound) throw new ArgumentException($"No action '{actionNameOrId}' in '{name}'", nameof(actionNameOrId));
            return found;
        }

        public InputAction FindAction(Guid id)
        {
            foreach (var m in mapList)
                if (m.FindAction(id) is InputAction a) return a;
            return null;
        }

        public static InputActionAsset FromJson(string json)
        {
            var asset = CreateInstance<InputActionAsset>();
            var root = JObject.Parse(json);
            asset.name = (string)root["name"];
            foreach (var m in root["maps"] ?? new JArray())
            {
                var map = new InputActionMap((string)m["name"]) { asset = asset, id = ParseId(m["id"]) };
                foreach (var a in m["actions"] ?? new JArray())
                {
                    Enum.TryParse((string)a["type"], true, out InputActionType type);
                    map.AddAction((string)a["name"], type, null, (string)a["interactions"], (string)a["processors"], null, (string)a["expectedControlType"])
                        .id = ParseId(a["id"]);
                }
                foreach (var b in m["bindings"] ?? new JArray())
                {
                    var action = map.FindAction((string)b["action"] ?? "");
                    // A binding whose action is not in the map is dropped here because action is
                    // null, while Unity keeps it in the map's bindings.
                    action?.bindingList.Add(new InputBinding((string)b["path"], action.name, (string)b["groups"], (string)b["processors"], (string)b["interactions"], (string)b["name"])
                    {
                        id = ParseId(b["id"]),
                        isComposite = (bool?)b["isComposite"] ?? false,
                        isPartOfComposite = (bool?)b["isPartOfComposite"] ?? false,
                    });
                }
                asset.mapList.Add(map);
            }
            foreach (var s in root["controlSchemes"] ?? new JArray())
            {
                var required = new List<string>();
                foreach (var d in s["devices"] ?? new JArray())
                    if (!((bool?)d["isOptional"] ?? false)) required.Add((string)d["devicePath"]);
                asset.schemeList.Add(new InputControlScheme { name = (string)s["name"], requiredDevices = required });
            }
            return asset;
        }

        private static Guid ParseId(JToken id) => Guid.TryParse((string)id, out var g) ? g : Guid.NewGuid();

        public IEnumerator<InputAction> GetEnumerator()
        {
            foreach (var m in mapList)
                foreach (var a in m.actionList) yield return a;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class InputActionReference : ScriptableObject
    {
        public InputAction action { get; private set; }

        public static InputActionReference Create(InputAction action)
        {
            if (action == null) return null;
            var reference = CreateInstance<InputActionReference>();
            reference.action = action;
            reference.name = action.ToString();
            return reference;
        }
    }
}
