/*
 * Runs the keybind rebinding coroutine against simulated key presses. It checks which keys are
 * ignored, how a bound key is stored, shown and saved, and that the coroutine stops listening once
 * a key is taken or its wait runs out.
 */
using Handlers.CommonHandlers;
using Managers.SettingsManagers;
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using static Tests.HostRun;

namespace Tests.Managers
{
    public class KeybindRebindingTests
    {
        /// <summary>
        /// Wires a handler to a new settings manager through their private fields, then runs one
        /// frame so the handler can show its current binding.
        /// </summary>
        static KeybindHandler Make(Keybind type, out SettingsKeybindManager manager, out TextMeshProUGUI text)
        {
            manager = new GameObject("settings").AddComponent<SettingsKeybindManager>();
            // Dropping any saved binding first keeps the "None" text and the absent-key checks
            // true whatever an earlier run saved.
            GeneralSettings.Keybinds.Remove(type);
            var handler = new GameObject("keybind").AddComponent<KeybindHandler>();
            handler.type = type;
            Set(handler, "text", text = handler.gameObject.AddComponent<TextMeshProUGUI>());
            Set(handler, "button", handler.gameObject.AddComponent<Button>());
            Set(handler, "manager", manager);
            Set(manager, "handlers", new[] { handler });
            EngineLoop.RunFrame();
            return handler;
        }

        [Fact]
        public void ARebindingSkipsBlacklistedKeysThenBindsShowsAndSavesTheNextKey()
        {
            var handler = Make((Keybind)41, out var manager, out var text);
            Assert.Equal("None", text.text);

            manager.StartCoroutine(manager.WaitForKeybind(handler));
            Press("<Keyboard>/escape");
            Press("<Keyboard>/f1");
            Assert.False(GeneralSettings.Keybinds.ContainsKey((Keybind)41));

            Press("<Keyboard>/q");
            Assert.Equal(KeyCode.Q, GeneralSettings.Keybinds[(Keybind)41]);
            Assert.Equal("Q", text.text);
            // The saved PlayerPrefs string holds the binding as a JSON pair of the keybind's
            // number and the key code's int value.
            Assert.Contains("\"41\":" + (int)KeyCode.Q, PlayerPrefs.GetString("GeneralSettings.Keybinds"));

            // The coroutine ended once Q was bound, so this later press leaves the value alone.
            Press("<Keyboard>/z");
            Assert.Equal(KeyCode.Q, handler.value);
        }

        [Fact]
        public void ARebindingGivesUpAfterItsWaitAndAnExceptionKeyIsNeverBound()
        {
            var handler = Make((Keybind)42, out var manager, out _);
            handler.execptionKeys = new[] { KeyCode.E };
            manager.StartCoroutine(manager.WaitForKeybind(handler));
            Press("<Keyboard>/e");
            Assert.False(GeneralSettings.Keybinds.ContainsKey((Keybind)42));

            // Frames run until six seconds of Time.deltaTime have passed, beyond the rebinding's
            // wait, so the later L press finds no listener.
            for (float waited = 0; waited < 6f; waited += Time.deltaTime) EngineLoop.RunFrame();
            Press("<Keyboard>/l");
            Assert.False(GeneralSettings.Keybinds.ContainsKey((Keybind)42));
        }
    }
}
