using Handlers.MenuSceneHandlers;
using Managers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// Gifting a friend, on the scene's canvas given (the menu's popup canvas, the match's HUD): the friend row's
    /// gift button (it opens the gifting panel for the row's friend), the gift boxes' rules (GiftBoxManager), and the
    /// gifting panel (covering the screen): its row of gift boxes (the template first, the boxes of the rules cloned beside it), its row of gifts (a
    /// toggle a gift on offer, made as the panel opens), the nickname and message fields (the message's at its place), Send and Back, and the UI manager
    /// the panel's answers run through. Places in StartSettings.Gifting.
    /// </summary>
    public static partial class FirstScene
    {
        internal static void BuildGifting(GameObject canvas)
        {
            GiftBoxManager rules = Root("GiftBoxManager").AddComponent<GiftBoxManager>();
            Sprite box = MatchScene.Picture();
            box.name = StartSettings.GiftBoxId;
            rules.giftBoxSprites = new[] { box };
            rules.GiftBoxNames = new System.Collections.Generic.List<string>(StartSettings.GiftBoxNames);
            rules.GlobalVariables.giftBoxPrices.AddRange(StartSettings.GiftBoxPrices);
            rules.GlobalVariables.maxGiftBoxAllowedPerDay = StartSettings.GiftsPerDay;

            GameObject screen = MatchScene.Button(canvas, "Gifting Panel", StartSettings.FullScreen).gameObject;
            Object.DestroyImmediate(screen.GetComponent<Button>());
            screen.SetActive(false);
            ModularUI.RegisterPopUp(screen);
            GiftingPanelHandler panel = screen.AddComponent<GiftingPanelHandler>();
            UI<UIManager>(screen, "UI Manager");
            Set(panel, "titleLabel", ModularButton(screen, "Title"));
            Button send = MatchScene.Button(screen, "Send Gift", StartSettings.GiftingPlaces["Send"]);
            ModularUIButtonHandler sendButton = send.gameObject.AddComponent<ModularUIButtonHandler>();
            sendButton.button = send;
            sendButton.colorLibrary = StartSettings.ButtonColors;
            Set(panel, "sendGiftButton", MatchScene.Parts(sendButton));
            Set(panel, "giftMessageIF", InputField(screen, "Gift Message", StartSettings.GiftingPlaces["Message"]));
            Button back = MatchScene.Button(screen, "Back", StartSettings.PanelButtons["Back"]);
            back.onClick.AddListener(panel.ClosePanel);
            Set(panel, "backButton", back);

            // The gift boxes: a row, the group of their toggles; its first child is the template the boxes are cloned from.
            RectTransform boxes = GiftingRow(screen, "Gift Boxes", StartSettings.GiftingPlaces["Boxes"]);
            ToggleGroup boxGroup = boxes.gameObject.AddComponent<ToggleGroup>();
            Toggle template = GiftToggle(boxes.gameObject, "GiftBox 0", StartSettings.GiftBoxSize);
            template.GetComponent<Image>().sprite = box;
            template.group = boxGroup;
            Set(panel, "giftBoxesSidePanel", boxes.transform);
            Set(panel, "giftsToggleGroup", boxGroup);

            // The gifts: the scroll view (shown once the panel has listed them) with its row, the group of the gifts' toggles.
            VirtualizedScrollView view = UI<VirtualizedScrollView>(screen, "Gifts");
            view.gameObject.SetActive(false);
            RectTransform gifts = GiftingRow(view.gameObject, "Content", StartSettings.GiftingPlaces["Gifts"]);
            view.items.Add(gifts.gameObject); // its one row in view
            gifts.gameObject.AddComponent<ToggleGroup>();
            Set(panel, "giftsScrollRect", view.gameObject);
            Set(panel, "giftsContent", gifts.transform);
            var prefabs = new GameObject("Gifting Prefabs");
            prefabs.SetActive(false);
            prefabs.transform.SetParent(screen.transform, false);
            Set(panel, "giftPrefab", GiftToggle(prefabs, "Gift", StartSettings.GiftSize).gameObject);
            var prices = (KeyValueList<string, long>)typeof(GiftingPanelHandler).GetField("giftPriceDictionary", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(panel);
            foreach (var (gift, price) in StartSettings.GiftPrices) prices.Add(gift, price);
            MatchScene.Parts(panel);

            // The friend row's gift button (the rows' prefab), shown once the row is a friend's.
            Friend row = (Friend)Field(Object.FindObjectOfType<FriendPanelHandler>(true), "friendPrefab");
            RectTransform giftButton = (RectTransform)row.GiftButton.transform;
            giftButton.sizeDelta = StartSettings.FriendRowGiftButton.size;
            giftButton.position = new Vector3(StartSettings.FriendRowGiftButton.x, StartSettings.FriendRowGiftButton.y, 0f);
            row.GiftButton.AddComponent<Image>();
            UnityEditor.Events.UnityEventTools.AddPersistentListener(row.GiftButton.AddComponent<Button>().onClick, row.GiftToFriend);
            row.GiftButton.SetActive(false);
        }

        /// <summary>A row at its place, laying its children out from its left, its height theirs.</summary>
        static RectTransform GiftingRow(GameObject parent, string name, Rect place)
        {
            RectTransform row = UI<RectTransform>(parent, name);
            row.position = new Vector3(place.x, place.y, 0f);
            row.sizeDelta = place.size;
            row.gameObject.AddComponent<HorizontalLayoutGroup>().spacing = StartSettings.GiftingSpacing;
            return row;
        }

        /// <summary>A gift's or a box's toggle of the size: its picture takes the click; its bubble holds its name, its price and its switch.</summary>
        static Toggle GiftToggle(GameObject parent, string name, Vector2 size)
        {
            RectTransform rect = UI<RectTransform>(parent, name);
            rect.sizeDelta = size;
            Toggle toggle = rect.gameObject.AddComponent<Toggle>();
            toggle.targetGraphic = rect.gameObject.AddComponent<Image>();
            GenericBubble bubble = rect.gameObject.AddComponent<GenericBubble>();
            foreach (string field in new[] { "label", "parameterText" })
            {
                TextMeshProUGUI text = UI<TextMeshProUGUI>(rect.gameObject, field);
                text.raycastTarget = false;
                Set(bubble, field, text);
            }
            MatchScene.Parts(bubble);
            bubble.GetStringParameters("0");
            return toggle;
        }
    }
}
