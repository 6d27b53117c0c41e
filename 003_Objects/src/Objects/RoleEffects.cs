using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Newtonsoft.Json;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;

namespace Objects
{
    /// <summary>Writes the game's log lines, each under its kind.</summary>
    public static class LogHandler
    {
        public static void Log(ELogType type, string message, object context = null)
        {
            if (context is UnityEngine.Object unityContext)
                Debug.Log($"[{type}] {message}", unityContext);
            else
                Debug.Log($"[{type}] {message}");
        }
    }

    /// <summary>A visual effect a role plays: who plays it, how it ranks, and how many pulses it has.</summary>
    public class VisualEffect
    {
        public object Icon;
        public int Priority;
        public int Amount = 1;
        /// <summary>Seconds one pulse lasts.</summary>
        public float Duration = 1f;
    }

    /// <summary>
    /// Plays the roles' visual effects: one effect an icon at a time, a new one replacing a running
    /// one of no higher priority.
    /// </summary>
    public class VisualHandler : MonoBehaviour
    {
        private static VisualHandler instance;
        private readonly Dictionary<object, (VisualEffect effect, Coroutine routine)> running = new Dictionary<object, (VisualEffect, Coroutine)>();

        public static VisualHandler Instance => instance != null ? instance : instance = new GameObject(nameof(VisualHandler)).AddComponent<VisualHandler>();

        /// <summary>Calls the action every frame with an alpha that rises and falls once a pulse.</summary>
        public void PerformActionOverTime(VisualEffect effect, Action<float> action) => Play(effect, OverTime(effect, action));

        /// <summary>Calls the action once, after the delay.</summary>
        public void PerformAction(VisualEffect effect, Action action, float delay) => Play(effect, After(effect, action, delay));

        private void Play(VisualEffect effect, IEnumerator routine)
        {
            object key = effect.Icon ?? effect;
            if (running.TryGetValue(key, out var current))
            {
                if (current.effect.Priority > effect.Priority) return;
                if (current.routine != null) StopCoroutine(current.routine);
            }
            running[key] = (effect, null);
            var started = StartCoroutine(routine);
            if (running.TryGetValue(key, out var entry) && entry.effect == effect)
                running[key] = (effect, started);
        }

        private void End(VisualEffect effect)
        {
            object key = effect.Icon ?? effect;
            if (running.TryGetValue(key, out var entry) && entry.effect == effect)
                running.Remove(key);
        }

        private IEnumerator OverTime(VisualEffect effect, Action<float> action)
        {
            float total = Mathf.Max(1, effect.Amount) * effect.Duration;
            for (float time = 0f; time < total; time += Time.deltaTime)
            {
                action(Mathf.Sin(time / effect.Duration * Mathf.PI));
                yield return null;
            }
            action(0f);
            End(effect);
        }

        private IEnumerator After(VisualEffect effect, Action action, float delay)
        {
            yield return new WaitForSeconds(delay);
            End(effect);
            action();
        }
    }

    /// <summary>Turns values into the strings sent over the network, and back.</summary>
    public static class FunctionUtility
    {
        /// <summary>A list of entities as their player ids, comma separated.</summary>
        public static string GetNetworkString(this IEnumerable<PlayableEntity> entities) =>
            string.Join(",", entities.Where(e => e != null).Select(e => e.PlayerId));

        public static T GetNetworkString<T>(string networkString)
        {
            if (typeof(T) == typeof(List<PlayableEntity>))
            {
                object entities = (networkString ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries)
                    .Select(id => PlayableEntity.PlayableEntities.Values.FirstOrDefault(e => e != null && e.PlayerId == id))
                    .Where(e => e != null).ToList();
                return (T)entities;
            }
            return JsonConvert.DeserializeObject<T>(networkString);
        }
    }

    /// <summary>Builds prefabs from the resources by name.</summary>
    public class PrefabBuilder
    {
        /// <summary>Seconds a run-and-forget prefab lives.</summary>
        public const float ForgetDelay = 5f;

        public static PrefabBuilder Instance { get; } = new PrefabBuilder();

        /// <summary>An instance of the prefab (null when there is none); a run-and-forget one is destroyed after a while.</summary>
        public GameObject Build(string prefabName, bool _runAndForget = false)
        {
            var prefab = Resources.Load<GameObject>(System.IO.Path.ChangeExtension(prefabName, null));
            if (prefab == null) return null;
            var built = UnityEngine.Object.Instantiate(prefab);
            if (_runAndForget) UnityEngine.Object.Destroy(built, ForgetDelay);
            return built;
        }
    }

    /// <summary>Sets a variable for a while: the ticket puts the old value back when disposed.</summary>
    public static class VariableLock<T>
    {
        public ref struct Ticket
        {
            private readonly ref T variable;
            private readonly T previous;

            public Ticket(ref T variable, T value)
            {
                this.variable = ref variable;
                previous = variable;
                variable = value;
            }

            public void Dispose() => variable = previous;
        }

        public static Ticket Claim(ref T variable, T value) => new Ticket(ref variable, value);
    }

    /// <summary>The networked session; there is none outside a room.</summary>
    public class NetworkRoot
    {
        private static readonly NetworkRoot root = new NetworkRoot();

        public static NetworkRoot Instance => PhotonNetwork.InRoom ? root : null;
    }

    /// <summary>Makes the HUD's elements.</summary>
    public static class UIElementRepository
    {
        /// <summary>A button of type T on the HUD, showing the sprite and calling onClick.</summary>
        public static T CreateElement<T>(UnityAction onClick, Sprite sprite) where T : UIButton
        {
            T element = typeof(UICooldownButton).IsAssignableFrom(typeof(T))
                ? (T)(UIButton)UIButtonFactory.CreateCooldownButton(typeof(T).Name, string.Empty, onClick != null ? onClick.Invoke : null)
                : UIButtonFactory.Create<T>(typeof(T).Name, string.Empty, onClick != null ? onClick.Invoke : null);
            if (sprite != null) element.Sprite = sprite;
            element.transform.SetParent(UIHandler.Instance.BottomRightLayout, false);
            return element;
        }
    }

    /// <summary>
    /// A key label on a button: it shows the key bound to the action and hides once the button is
    /// clicked.
    /// </summary>
    public class HideTextOnClickUIKeybind
    {
        public InputAction Binding { get; }
        public int BindingIndex { get; }

        public HideTextOnClickUIKeybind(InputAction binding, int bindingIndex)
        {
            Binding = binding;
            BindingIndex = bindingIndex;
        }

        /// <summary>The bound key's name (the last part of its path).</summary>
        public string KeyText
        {
            get
            {
                var bindings = Binding.bindings;
                if (bindings.Count == 0) return string.Empty;
                string path = bindings[Mathf.Clamp(BindingIndex, 0, bindings.Count - 1)].effectivePath ?? string.Empty;
                return path.Substring(path.LastIndexOf('/') + 1).ToUpperInvariant();
            }
        }

        /// <summary>Puts the label on the button.</summary>
        public void Attach(UIButton button)
        {
            var label = new GameObject("Keybind");
            label.transform.SetParent(button.transform, false);
            label.AddComponent<TextMeshProUGUI>().text = KeyText;
            button.OnClick.AddListener(() => label.SetActive(false));
        }
    }
}
