/*
 * Checks the draft panel, where each player gets a row, the local player's row is listed first,
 * and turns open or lock the panel to input. The constructor builds the panel from its prefab and
 * gives its scroll view a content transform for rows. It also supplies a row prefab, an event
 * system, the private layout containers and the chat and navigation helpers, and only then
 * activates the panel. Dispose destroys these objects; since xUnit makes a new instance for each
 * test, every test gets a fresh panel. Container builds the private nested generic container type
 * by reflection, and Row finds a row by its slot whatever order the rows are in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Handlers.GameHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.Handlers
{
    public class DraftPanelTests : IDisposable
    {
        private readonly DraftPanelHandler panel;
        private readonly DraftPlayerHandler rowPrefab;
        /// <summary>
        /// The scroll view's content, where the panel places its player rows; the tests count and
        /// search rows here.
        /// </summary>
        private readonly Transform rows;
        private readonly UnityEngine.EventSystems.EventSystem events;

        /// <summary>The draft panel with its player row prefab, role grid, turn and timer texts, chat button and transition.</summary>
        public DraftPanelTests()
        {
            panel = UIParts.Prefab<DraftPanelHandler>("draft panel");
            panel.gameObject.AddComponent<AudioSource>();
            var scroll = (ScrollRect)Fields.Get(panel, "playerScrollView");
            // A content transform is created and parented under the scroll view so spawned rows
            // have a place to go.
            scroll.content = new GameObject("rows", typeof(RectTransform)).GetComponent<RectTransform>();
            scroll.content.SetParent(scroll.transform);
            rows = scroll.content;
            rowPrefab = UIParts.Prefab<DraftPlayerHandler>("row prefab");
            // The status sprites are left as an array of four null entries.
            Fields.Set(rowPrefab, "statusImages", new Sprite[4]);
            rowPrefab.gameObject.SetActive(true);
            events = new GameObject("event system").AddComponent<UnityEngine.EventSystems.EventSystem>();
            Fields.Set(panel, "playerPrefab", rowPrefab);
            Fields.Set(panel, "roleContainer", Container<GridLayoutGroup>("roles"));
            Fields.Set(panel, "roleDescText", Container<TextMeshProUGUI>("description"));
            Fields.Set(panel, "turnText", Container<TextMeshProUGUI>("turn"));
            Fields.Set(panel, "draftTransitionHandler", new GameObject("transition").AddComponent<DraftTransitionHandler>());
            // The chat button gets a MainUIButtonHandler whose button is a Button on the same
            // object. The tests read the handler's interactable flag.
            panel.chatButton.AddComponent<MainUIButtonHandler>().button = panel.chatButton.AddComponent<Button>();
            Fields.Set(panel, "gamepadNavHelper", panel.gameObject.AddComponent<GamepadNavHelper>());
            panel.gameObject.SetActive(true);
        }

        /// <summary>A layout container: its item, and one layout (x, y, z) for each number of players up to 8.</summary>
        private object Container<T>(string name) where T : Component
        {
            // The nested type is private and generic, so it is found by its metadata name with the
            // arity suffix, then closed over T.
            Type type = typeof(DraftPanelHandler).GetNestedType("RolePanelDynamicContainer`1", BindingFlags.NonPublic).MakeGenericType(typeof(T));
            object container = Activator.CreateInstance(type);
            var item = new GameObject(name, typeof(RectTransform));
            item.transform.SetParent(panel.transform);
            type.GetField("item").SetValue(container, item.AddComponent<T>());
            // There are nine layouts, one for each player count from 0 to 8, and layout n is (100
            // + n, 10, 20 + n). With 3 players that is (103, 10, 23), and the role grid's cell
            // size takes x and z, which the first test checks as (103, 23).
            type.GetField("layouts").SetValue(container, Enumerable.Range(0, 9).Select(n => new Vector3(100 + n, 10, 20 + n)).ToArray());
            return container;
        }

        /// <summary>
        /// Looks rows up by slot, including inactive ones, because the child order puts the local
        /// player first.
        /// </summary>
        private DraftPlayerHandler Row(int slot) => rows.GetComponentsInChildren<DraftPlayerHandler>(true).First(r => r.Slot == slot);

        public void Dispose()
        {
            // The transition handler lives on its own object outside the panel, so it is destroyed
            // separately.
            Object.DestroyImmediate(((Component)Fields.Get(panel, "draftTransitionHandler")).gameObject);
            Object.DestroyImmediate(panel.gameObject);
            Object.DestroyImmediate(rowPrefab.gameObject);
            Object.DestroyImmediate(events.gameObject);
        }

        [Fact]
        public void StartingTheDraftListsTheLocalPlayerFirstAndTheOthersInTheirTeamColours()
        {
            // Slot 1, which holds the name Me, gets the first row and a white name. The other two
            // slots take the first draft colour.
            panel.Initialize(1, 3, false, new[] { "Honker", "Me", "Waddler" });

            Assert.Equal(3, rows.childCount);
            Assert.Equal(1, rows.GetChild(0).GetComponent<DraftPlayerHandler>().Slot);
            Assert.Equal("<color=#ffffff>Me</color>", Row(1).playerNameText.text);
            Assert.Equal($"<color=#{ColorUtility.ToHtmlStringRGB(GameData.DRAFT_COLORS[0])}>Honker</color>", Row(0).playerNameText.text);
            Assert.Equal($"<color=#{ColorUtility.ToHtmlStringRGB(GameData.DRAFT_COLORS[0])}>Waddler</color>", Row(2).playerNameText.text);
            Assert.Equal(new Vector2(103, 23), ((GridLayoutGroup)panel.GetType().GetField("roleContainer", BindingFlags.NonPublic | BindingFlags.Instance)
                .FieldType.GetField("item").GetValue(Fields.Get(panel, "roleContainer"))).cellSize);
        }

        [Fact]
        public void MyTurnShowsTheTimeLeftAndHighlightsTheTurnButAnotherPlayersTurnLocksThePanel()
        {
            panel.Initialize(1, 3, false, new[] { "Honker", "Me", "Waddler" });
            var timer = (TextMeshProUGUI)Fields.Get(panel, "timerText");
            var group = (CanvasGroup)Fields.Get(panel, "cv");

            // MyTurn with 125 seconds shows 2:05 and turns on raycasts so the panel takes clicks.
            // It also marks slot 0's row as Picking and disables the chat button.
            panel.MyTurn(new[] { (short)RoleType.Duck, (short)RoleType.Goose, (short)RoleType.NONE }, 1, 125);

            Assert.Equal("2:05", timer.text);
            Assert.True(group.blocksRaycasts);
            Assert.Equal(DraftPlayerHandler.DraftStatus.Picking, Row(0).GetStatus());
            Assert.False(panel.chatButton.GetComponent<MainUIButtonHandler>().interactable);

            // The timer shows the last argument, so 42 appears as 0:42, not 60. The panel stops
            // taking raycasts and slot 0 goes back to Waiting.
            panel.OtherPlayersTurn(0, 60, false, 42);
            Assert.Equal("0:42", timer.text);
            Assert.False(group.blocksRaycasts);
            Assert.Equal(DraftPlayerHandler.DraftStatus.Waiting, Row(0).GetStatus());
        }

        [Fact]
        public void TheFirstChoicesSeedEverySlotAndLeaversAreMarked()
        {
            panel.Initialize(1, 3, false, new[] { "Honker", "Me", "Waddler" });

            // Choices are keyed by the slot number as a string. Slot 0 becomes Picked, slot 2 from
            // the leaver array becomes Disconnected, and slot 1, in neither, stays Waiting.
            panel.SetChosenPlayers(new Dictionary<string, byte> { ["0"] = 0 }, RoleType.Duck, new[] { 2 }, new int[0]);

            Assert.Equal(DraftPlayerHandler.DraftStatus.Picked, Row(0).GetStatus());
            Assert.Equal(DraftPlayerHandler.DraftStatus.Disconnected, Row(2).GetStatus());
            Assert.Equal(DraftPlayerHandler.DraftStatus.Waiting, Row(1).GetStatus());

            panel.Disconnect(0, false);
            // Disconnect appends the localized disconnected text to the row's name.
            Assert.EndsWith(Localization.Get("player_status_disconnected"), Row(0).playerNameText.text);
        }
    
        [Fact]
        public void ARoleButtonTakesItsRolesColoursAndAClickEndsTheTurnUnlessTheConfirmationIsOpen()
        {
            var role = UIParts.Prefab<DraftRoleHandler>("role button");
            role.colorLibrary = new RoleColorButtonLibrary { roleLibrary = new Utilities.SerializableDictionary<RoleType, RoleColorButton>
                { [RoleType.Duck] = new RoleColorButton { fillColor = Color.red, borderColor = Color.blue, innerColor = Color.green } } };
            role.role = RoleType.Duck;
            // A Duck entry is put into the shared role table for this test, and finally removes it
            // again.
            DraftRoomStuff.Roles[RoleType.Duck] = null;
            var confirmation = ConfirmationPanelHandler.Instance;
            var chat = panel.chatButton.GetComponent<MainUIButtonHandler>();
            try
            {
                // GenerateRole takes the fill and inner colours from the library entry for the
                // button's role.
                role.GenerateRole(true);
                Assert.Equal(Color.red, role.fill.color);
                Assert.Equal(Color.green, role.inner.color);

                // PickSlot is called with the confirmation panel open, and a click then leaves
                // chat disabled. Once the panel is closed, a click makes chat interactable again.
                confirmation.Open();
                chat.PickSlot();
                role.button.onClick.Invoke();
                Assert.False(chat.interactable);

                confirmation.Close();
                role.button.onClick.Invoke();
                Assert.True(chat.interactable);
            }
            finally
            {
                DraftRoomStuff.Roles.Remove(RoleType.Duck);
                // The confirmation panel is reached through its shared Instance, so it is
                // destroyed to keep other tests from finding it.
                Object.DestroyImmediate(confirmation.gameObject);
                Object.DestroyImmediate(role.gameObject);
            }
        }
    }
}
