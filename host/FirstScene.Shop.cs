using System.Linq;
using Assets.Scripts.Stats;
using GooseShop;
using Handlers.LobbyHandlers;
using Objects;
using PlayerLegacyArcade;
using UnityEngine;
using UnityEngine.UI;
using Utilities;
using static Host.SceneBuilder;

namespace Host
{
    /// <summary>
    /// The customization panel as its scene has it: it covers the screen (it takes the clicks that fall on it), its
    /// sub-tabs' toggles stand in a row, and its tiles (the unlockable prefab: its frame, the toggle that picks it, the item's
    /// picture) in a
    /// row in their sub-tab. The shop lies in the panel's shop tab (shown with it): its packs (one prefab, for an offer of
    /// one cosmetic) stand in a row, each with its purchase button; the player's shop stats and the shop menu, which a
    /// purchase's answer updates.
    /// </summary>
    public static partial class FirstScene
    {
        static void BuildShop(GooseShopHandler shop, PlayerCustomizationPanelHandler customization)
        {
            ShopMenu();
            CollectablesTabHandler tab = customization.tabs[StartSettings.ShopTab];
            shop.transform.SetParent(tab.transform, false);
            Set(tab, "objectsToActivate", new[] { shop.gameObject });
            shop.confirmationHandler = Prefab(Child<ShopConfirmationHandler>(shop.gameObject, "Confirmation"), 1);
            foreach (Graphic graphic in shop.GetComponentsInChildren<Graphic>(true))
                graphic.raycastTarget = false;
            OfferSpriteData sprites = ScriptableObject.CreateInstance<OfferSpriteData>();
            (sprites.cosmeticSprites, sprites.cosmeticOutlineSprites, sprites.cosmeticBanners, sprites.currencySprites) = (new(), new(), new(), new());
            Set(shop, "offerSpriteData", sprites);
            Set(shop, "shopPackPrefabs", new SerializableDictionary<EShopPackPrefab, ShopPackPrefab>
                { [EShopPackPrefab.ShopPackOne] = new ShopPackPrefab { prefab = PackPrefab(shop.gameObject), containerSpace = 1 } });
        }

        /// <summary>The player's shop stats and the shop menu, which a purchase's answer updates.</summary>
        static void ShopMenu()
        {
            GameObject menu = Root("Shop Menu");
            menu.AddComponent<LocalPlayerStats>();
            menu.AddComponent<UIShopMenu>();
        }

        /// <summary>A pack of one cosmetic: its card and texts (no clicks), its purchase button under its centre. It lies under an inactive holder in the shop.</summary>
        static GameObject PackPrefab(GameObject shop)
        {
            GameObject go = RowChild(Prefabs(shop, "Shop Prefabs"), "Pack", StartSettings.PackSize, StartSettings.FirstPack, StartSettings.PackStep);
            ShopPackHandler pack = go.AddComponent<ShopPackHandler>();
            Button button = MatchScene.Button(go, "Purchase Button", StartSettings.PurchaseButton);
            ShopPurchaseButton purchase = button.gameObject.AddComponent<ShopPurchaseButton>();
            Set(purchase, "button", button);
            Set(purchase, "buttonImage", button.GetComponent<Image>());
            MatchScene.Parts(purchase);
            Set(pack, "purchaseButton", purchase);
            Set(pack, "offerCards", new[] { Prefab(Child<OfferCardHandler>(go, "Card"), 1) });
            MatchScene.Parts(pack);
            foreach (Graphic graphic in go.GetComponentsInChildren<Graphic>(true))
                graphic.raycastTarget = graphic.gameObject == button.gameObject;
            return go;
        }

        static void LayOutCustomization(PlayerCustomizationPanelHandler panel)
        {
            // Its rectangle spans the screen from its corner, where it lies (its parts keep their places).
            RectTransform area = panel.gameObject.GetComponent<RectTransform>() ?? panel.gameObject.AddComponent<RectTransform>();
            (area.pivot, area.sizeDelta) = (Vector2.zero, new Vector2(1920, 1080));
            panel.gameObject.AddComponent<Image>();
            foreach (CollectablesTabHandler tab in panel.tabs.Values)
            {
                ToggleGroup group = tab.subTabPanel.gameObject.AddComponent<ToggleGroup>();
                foreach (CustomizationTabHandler subTab in tab.subTabs.Values)
                {
                    Toggle toggle = subTab.GetToggle();
                    Vector2 at = StartSettings.FirstSubTab + StartSettings.SubTabStep * subTab.subIndex;
                    Place(toggle.gameObject, new Rect(at, StartSettings.SubTabSize));
                    toggle.group = group;
                }
            }
            GameObject tile = RowChild(Prefabs(panel.gameObject, "Customization Prefabs"), "Unlockable", StartSettings.TileSize, StartSettings.FirstTile, StartSettings.TileStep);
            tile.AddComponent<Image>();
            Toggle pick = tile.AddComponent<Toggle>();
            BaseUnlockablePrefabHandler handler = tile.AddComponent<BaseUnlockablePrefabHandler>();
            // The item's picture (none while its art is missing) takes no clicks.
            Image picture = Child<Image>(tile, "Picture");
            picture.raycastTarget = false;
            (handler.image, handler.selectedToggle, handler.unlockableInfo) = (picture, pick, new UnlockableInfo());
            panel.unlockablePrefab = tile;
        }

        /// <summary>An inactive holder of prefabs (the assets), so only their copies run; it lives on with the panel that uses them.</summary>
        static GameObject Prefabs(GameObject panel, string name)
        {
            GameObject assets = Child(panel, name);
            assets.SetActive(false);
            return assets;
        }

        /// <summary>A child of the size that, copied into a row, takes its place there by its index in the row.</summary>
        static GameObject RowChild(GameObject parent, string name, Vector2 size, Vector2 first, Vector2 step)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            ((RectTransform)go.transform).sizeDelta = size;
            RowPlace place = go.AddComponent<RowPlace>();
            (place.first, place.step) = (first, step);
            return go;
        }
    }

    /// <summary>
    /// Stands for the layout group of the row an object lies in (the stand-in's layout groups lay nothing out): the object
    /// takes its place by its index in the row, the first's centre and a step to the next.
    /// </summary>
    public sealed class RowPlace : MonoBehaviour
    {
        public Vector2 first, step;

        void Start() => transform.position = first + step * transform.GetSiblingIndex();
    }
}
