/*
 * Builds three mode bubbles and the mode select screen, then checks locking, hover text and click
 * selection. Each bubble has a button, a trigger, an image, a back image and a locks child holding
 * two children. Its mode data points at those images so the screen's recolouring can be observed.
 * Enabling the screen applies lock state and icons. The test then hovers, clicks and unhovers the
 * third bubble, checking the title, the colours, the picked bubble and the menu state, and expects
 * no errors.
 */
using System.Collections.Generic;
using System.Linq;
using Coffee.UIEffects;
using Managers;
using TMPro;
using UI.GUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utilities;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class ModeSelectHandlerTests
    {
        /// <summary>
        /// A UI child with a RectTransform, parented under the given object.
        /// </summary>
        static GameObject UIPart(GameObject parent, string name)
        {
            var part = new GameObject(name, typeof(RectTransform));
            part.transform.SetParent(parent.transform);
            return part;
        }

        [Fact]
        public void TheModeBubblesLockUnplayableModesShowAHoveredModesTextAndAClickPicksTheModeForQuickPlay()
        {
            var modes = new[] { EGameMode.Classic, EGameMode.GooseHunt, EGameMode.DineAndDash };
            var pool = new GameObject("bubbles", typeof(RectTransform));
            var menu = new SerializableDictionary<EGameMode, GameModeData>();
            var bubbles = modes.Select((mode, i) =>
            {
                var bubble = new GameObject("bubble " + i, typeof(RectTransform));
                bubble.transform.SetParent(pool.transform);
                var button = bubble.AddComponent<Button>();
                bubble.AddComponent<SelectAndInputHelper>();
                var select = bubble.AddComponent<ModeSelectButton>();
                Set(select, "pointerTrigger", bubble.AddComponent<EventTrigger>());
                Set(select, "button", button);
                var image = UIPart(bubble, "image").AddComponent<Image>();
                image.gameObject.AddComponent<UIShadow>();
                var back = UIPart(bubble, "back").AddComponent<Image>();
                // Created after image and back, the locks object is child 2, which GetChild(2)
                // reaches below; "lock" is its first child.
                var locks = Parts.Child(bubble.transform, "unusable");
                Parts.Child(locks.transform, "lock");
                Parts.Child(locks.transform, "ranked lock");
                // Only GooseHunt is hidden, which is expected to lock its bubble and make its
                // button non-interactable.
                menu[mode] = new GameModeData { menuInfos = new GameModesData.ModeBubble { name = mode.ToString(), translate_id = "mode." + mode, isHidden = mode == EGameMode.GooseHunt, icon = Parts.Picture(), Image = image, Bubble = back } };
                return bubble;
            }).ToArray();
            // Both the kernel's handler and the data asset hold the same GameModeData objects, so
            // the images the screen changes are the ones asserted.
            GameKernel.CurrentHandlerMono.gameModeData = new Dictionary<EGameMode, GameModeData>(menu);
            var data = ScriptableObject.CreateInstance<GameModesData>();
            data.modesMenu = menu;
            var screen = Frames.Inactive("mode select").AddComponent<ModeSelectHandler>();
            screen.title = Parts.Child(screen, "title").AddComponent<TextMeshProUGUI>();
            screen.description = Parts.Child(screen, "description").AddComponent<TextMeshProUGUI>();
            Set(screen, "bubblesPool", bubbles);
            Set(screen, "modesData", data);
            GameModesData.ModeBubble picked = null;
            // Captures the ModeBubble passed along with a selection.
            ModeSelectHandler.OnModeSelected += (_, bubble) => picked = bubble;
            // errors must be empty at the end, so any error logged during the flow fails the test.
            using var errors = new Faults();
            screen.gameObject.SetActive(true);
            try
            {
                // Bubble 1 is GooseHunt: its locks object and its first child are shown.
                Assert.True(bubbles[1].transform.GetChild(2).gameObject.activeSelf && bubbles[1].transform.GetChild(2).GetChild(0).gameObject.activeSelf);
                Assert.False(bubbles[1].GetComponent<Button>().interactable);
                Assert.False(bubbles[0].transform.GetChild(2).gameObject.activeSelf);
                Assert.True(bubbles[2].GetComponent<Button>().interactable);
                // Enabling assigned each mode's icon to its image.
                Assert.Same(menu[EGameMode.DineAndDash].menuInfos.icon, menu[EGameMode.DineAndDash].menuInfos.Image.sprite);

                var trigger = bubbles[2].GetComponent<EventTrigger>();
                trigger.OnPointerEnter(new PointerEventData(EventSystem.current));
                // Hovering sets the title to the localized entry for the translate id, with the
                // mode name as fallback, and colours the back image with COLOR_CTA.
                Assert.Equal(LocalizationManager.Ins.GetEntry("mode.DineAndDash", "DineAndDash"), screen.title.text);
                Assert.Equal(GameSetting.COLOR_CTA, menu[EGameMode.DineAndDash].menuInfos.Bubble.color);

                // A click raises OnModeSelected with the bubble's info, records the mode and moves
                // the menu state machine to the quick play start state.
                bubbles[2].GetComponent<Button>().onClick.Invoke();
                Assert.Same(menu[EGameMode.DineAndDash].menuInfos, picked);
                Assert.Equal(EGameMode.DineAndDash, screen.GetSelectedGamemode());
                Assert.Equal(MenuStateMachine.States.QuickPlayScreenStart, MenuStateMachine.Ins.CurrentState);

                // Leaving clears the title, and the image must not keep COLOR_HOVER_BUBBLE.
                // Calling UnHoverBubble directly on Classic gives that image COLOR_HOVER_BUBBLE.
                trigger.OnPointerExit(new PointerEventData(EventSystem.current));
                Assert.Equal("", screen.title.text);
                Assert.NotEqual(GameSetting.COLOR_HOVER_BUBBLE, menu[EGameMode.DineAndDash].menuInfos.Image.color);
                screen.UnHoverBubble(EGameMode.Classic);
                Assert.Equal(GameSetting.COLOR_HOVER_BUBBLE, menu[EGameMode.Classic].menuInfos.Image.color);
                Assert.Empty(errors);
            }
            finally
            {
                Object.DestroyImmediate(screen.gameObject);
                Object.DestroyImmediate(pool);
            }
        }
    }
}
