using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Handlers.LobbyHandlers
{
    /// <summary>
    /// The area of the outfit panel that takes swipes: it hands each pointer event's screen
    /// position to whoever listens (the panel sets and clears the listeners).
    /// </summary>
    public class OutfitPresetSwipeDetection : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IDragHandler
    {
        public Action<Vector3> OnPointerDownEvent;
        public Action<Vector3> OnPointerUpEvent;
        public Action<Vector3> OnPointerExitEvent;
        public Action<Vector3> OnPointerDragEvent;

        public void OnPointerDown(PointerEventData eventData) => OnPointerDownEvent?.Invoke(eventData.position);

        public void OnPointerUp(PointerEventData eventData) => OnPointerUpEvent?.Invoke(eventData.position);

        public void OnPointerExit(PointerEventData eventData) => OnPointerExitEvent?.Invoke(eventData.position);

        public void OnDrag(PointerEventData eventData) => OnPointerDragEvent?.Invoke(eventData.position);
    }

    /// <summary>Turns a model around its up axis as the pointer is dragged sideways.</summary>
    public class RotateModelHandler : MonoBehaviour
    {
        /// <summary>Degrees turned per pixel dragged.</summary>
        [SerializeField] private float degreesPerPixel = 0.5f;

        [SerializeField] private Transform model;

        private Vector3? lastPosition;

        /// <summary>Turns the model by the sideways distance since the last drag position.</summary>
        public void OnDrag(Vector3 position)
        {
            if (!enabled)
                return;
            if (lastPosition.HasValue)
            {
                Transform target = model != null ? model : transform;
                target.Rotate(Vector3.up, -(position.x - lastPosition.Value.x) * degreesPerPixel, Space.World);
            }
            lastPosition = position;
        }

        /// <summary>Forgets the last drag position (a new drag starts from where it is pressed).</summary>
        public void EndDrag() => lastPosition = null;
    }

    /// <summary>Marks an object the outfit character spawned for a cosmetic.</summary>
    public class SpawnedCosmetic : MonoBehaviour
    {
        public string assetId;

        public string className;
    }

    /// <summary>
    /// The character of the outfit panel: it wears the cosmetics of a preset, each spawned from
    /// the resources (Avatar/ASSET) under the slot of its class, and can clear each slot.
    /// </summary>
    public class OutfitPresetCharacter : MonoBehaviour
    {
        /// <summary>The rig the clothes sit on.</summary>
        public GameObject SKRChar;

        /// <summary>The 3D model of the character.</summary>
        public GameObject Asset3D;

        private readonly List<Objects.AvatarCustomization.Unlockable> worn = new List<Objects.AvatarCustomization.Unlockable>();

        public int Gender { get; private set; }

        public int Mmr { get; private set; }

        public IReadOnlyList<Objects.AvatarCustomization.Unlockable> Worn => worn;

        private Transform Root => SKRChar != null ? SKRChar.transform : transform;

        public void ClearShoes() => ClearSlot("Shoes");
        public void ClearHairs() => ClearSlot("Hairs");
        public void ClearBottomUnderwears() => ClearSlot("BottomUnderwears");
        public void ClearTopUnderwears() => ClearSlot("TopUnderwears");
        public void ClearArtifactHelmets() => ClearSlot("ArtifactHelmets");
        public void ClearArtifactBackpacks() => ClearSlot("ArtifactBackpacks");
        public void ClearArtifactGadgets() => ClearSlot("ArtifactGadgets");
        public void ClearArtifactAttachments() => ClearSlot("ArtifactAttachments");
        public void ClearFaceAccessories() => ClearSlot("FaceAccessories");
        public void ClearBackAccessories() => ClearSlot("BackAccessories");
        public void ClearHeadAccessories() => ClearSlot("HeadAccessories");
        public void ClearGlasses() => ClearSlot("Glasses");
        public void ClearGloves() => ClearSlot("Gloves");
        public void ClearFootwear() => ClearSlot("Footwear");
        public void ClearHats() => ClearSlot("Hats");
        public void ClearPants() => ClearSlot("Pants");
        public void ClearShirts() => ClearSlot("Shirts");
        public void ClearVests() => ClearSlot("Vests");
        public void ClearSkinColors() => ClearSlot("SkinColors");

        /// <summary>Takes off every cosmetic of the class (its spawned objects too).</summary>
        public void ClearSlot(string className)
        {
            worn.RemoveAll(unlockable => unlockable == null || unlockable.className == className);
            foreach (SpawnedCosmetic spawned in Root.GetComponentsInChildren<SpawnedCosmetic>(true))
            {
                if (spawned.className == className)
                    Destroy(spawned.gameObject);
            }
        }

        /// <summary>Puts on the cosmetics (blank ones are left out) for the gender and rank given.</summary>
        public void CustomizeUnlockables(List<Objects.AvatarCustomization.Unlockable> unlockables, int gender, int mmr)
        {
            Gender = gender;
            Mmr = mmr;
            foreach (Objects.AvatarCustomization.Unlockable unlockable in unlockables)
            {
                if (unlockable == null || unlockable.IsBlank)
                    continue;
                worn.Add(unlockable);
                Spawn(unlockable);
            }
        }

        /// <summary>Spawns again every cosmetic worn (after the slots' objects were lost or changed).</summary>
        public void ReloadCosmetics()
        {
            foreach (SpawnedCosmetic spawned in Root.GetComponentsInChildren<SpawnedCosmetic>(true))
                Destroy(spawned.gameObject);
            foreach (Objects.AvatarCustomization.Unlockable unlockable in worn)
                Spawn(unlockable);
        }

        private void Spawn(Objects.AvatarCustomization.Unlockable unlockable)
        {
            GameObject prefab = Resources.Load<GameObject>("Avatar/" + unlockable.assetId);
            if (prefab == null)
                return;
            Transform slot = Root.Find(unlockable.className);
            GameObject spawned = Instantiate(prefab, slot != null ? slot : Root, false);
            SpawnedCosmetic mark = spawned.AddComponent<SpawnedCosmetic>();
            mark.assetId = unlockable.assetId;
            mark.className = unlockable.className;
        }
    }

    /// <summary>The preview button of a cosmetic in the outfit panel.</summary>
    public class OutfitPresetUnlockablePreview : MonoBehaviour
    {
        public Button actionButton;
        public Image previewImage;
    }

    /// <summary>A slot of the outfit panel's tabs, showing the cosmetic put in it.</summary>
    public class OutfitPresetCosmeticSlot : MonoBehaviour
    {
        [SerializeField] private Image slotImage;

        public string AssetId { get; private set; }

        public void SetSlot(string assetId, Sprite sprite)
        {
            AssetId = assetId;
            if (slotImage != null)
            {
                slotImage.sprite = sprite;
                slotImage.enabled = sprite != null;
            }
        }

        public void ClearSlot() => SetSlot(null, null);
    }

    /// <summary>The assets of the avatars.</summary>
    public static class ATHelper
    {
        /// <summary>The id of the blank asset (an empty slot).</summary>
        public const string BLANK_ASSET_ID = "blank";

        public static string GetBlankAssetID() => BLANK_ASSET_ID;
    }

    /// <summary>The player's preferences (PlayerPrefs).</summary>
    public class PrefsManager
    {
        public static PrefsManager Instance { get; } = new PrefsManager();

        public int GetInt(string key, int defaultValue = 0) => PlayerPrefs.GetInt(key, defaultValue);

        public void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
    }

    /// <summary>Pictures named after values (the classes' icons...).</summary>
    public static class EnumExtensions
    {
        /// <summary>The sprite of the name in the folder of the resources' sprites.</summary>
        public static Sprite GetSprite(string name, string folder) => Resources.Load<Sprite>("Sprites/" + folder + "/" + name);
    }
}
