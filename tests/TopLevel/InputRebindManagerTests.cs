/*
 * Exercises InputRebindManager's interactive keyboard rebind from start to finish against a
 * one-action asset. While a rebind started on Jump is running, further rebinds are blocked and the
 * status text shows a waiting prompt. The next key press then becomes the binding override. Its
 * path is saved in PlayerPrefs under the action name plus the application version, and the key's
 * display name is shown. A second rebind ended with Escape fires rebindCanceled and keeps the
 * earlier override. ResetToDefaults restores the asset's own path.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static Tests.Fields;
using Object = UnityEngine.Object;

namespace Tests.TopLevel
{
    public class InputRebindManagerTests
    {
        [Fact]
        public void AKeyboardRebindTakesTheNextKeySavesItAndShowsItAndResettingDropsIt()
        {
            var mappings = InputMappings.Instance;
            var (keys, pad) = (mappings.playerControlsAsset, mappings.playerGamepadControlsAsset);
            // Both assets carry Menu and Global maps even where they hold no actions; only
            // keyboard Jump is bindable.
            mappings.playerControlsAsset = InputActionAsset.FromJson(@"{""maps"":[{""name"":""Menu"",""actions"":[{""name"":""Jump"",""type"":""Button""}],
                ""bindings"":[{""path"":""<Keyboard>/space"",""action"":""Jump""}]},{""name"":""Global"",""actions"":[]}]}");
            mappings.playerGamepadControlsAsset = InputActionAsset.FromJson(@"{""maps"":[{""name"":""Menu"",""actions"":[]},{""name"":""Global"",""actions"":[]}]}");
            var jump = InputActionReference.Create(mappings.playerControlsAsset.FindAction("Jump"));
            var go = Frames.Inactive("rebinds");
            var manager = Parts.Lists(go.AddComponent<InputRebindManager>());
            var status = new GameObject("status").AddComponent<TextMeshProUGUI>();
            // Counts rebindCanceled events so a completed rebind can be told apart from a canceled
            // one.
            int ended = 0;
            Action done = () => ended++;
            go.SetActive(true);
            InputRebindManager.rebindCanceled += done;
            // The PlayerPrefs key the override is saved under; with a version of 1.0, for example,
            // it reads Jump1.0.
            string saved = "Jump" + Application.version;
            try
            {
                Assert.Equal("Space", manager.GetBindingName(jump, 0));
                manager.StartRebind(jump, 0, status);
                // While a rebind operation waits for input, CanRebind reports false, so a second
                // rebind cannot start.
                Assert.False(InputRebindManager.CanRebind());
                Assert.StartsWith("< ", status.text);
                HostRun.Press("<Keyboard>/q");
                Assert.True(InputRebindManager.CanRebind());
                // A key is a button control, so a keyboard rebind completes (not canceled).
                Assert.Equal(0, ended);
                Assert.Equal("<Keyboard>/q", jump.action.bindings[0].effectivePath);
                Assert.Equal("<Keyboard>/q", PlayerPrefs.GetString(saved));
                Assert.Equal("Q", status.text);

                manager.StartRebind(jump, 0, status);
                // Escape ends the second rebind as a cancel: the counter rises to one and the Q
                // override stays in place.
                HostRun.Press("<Keyboard>/escape");
                Assert.Equal(1, ended);
                Assert.Equal("<Keyboard>/q", jump.action.bindings[0].effectivePath);
                Assert.True(InputRebindManager.CanRebind());

                // A keyboard row referring to Jump is installed first; with it in place,
                // ResetToDefaults(false) brings binding 0 back to its Space default.
                Set(manager, "keyboardRebinds", new[] { Frames.Inactive("jump rebind").AddComponent<InputRebindUIHandler>() });
                ((InputRebindUIHandler[])Get(manager, "keyboardRebinds"))[0].inputActionReference = jump;
                manager.ResetToDefaults(false);
                Assert.Equal("<Keyboard>/space", jump.action.bindings[0].effectivePath);
            }
            finally
            {
                InputRebindManager.rebindCanceled -= done;
                PlayerPrefs.DeleteKey(saved);
                // The row objects are not parented under the manager's object, so each one is
                // destroyed separately.
                foreach (var handler in (InputRebindUIHandler[])Get(manager, "keyboardRebinds")) Object.DestroyImmediate(handler.gameObject);
                Object.DestroyImmediate(go);
                Object.DestroyImmediate(status.gameObject);
                (mappings.playerControlsAsset, mappings.playerGamepadControlsAsset) = (keys, pad);
            }
        }
    }
}
