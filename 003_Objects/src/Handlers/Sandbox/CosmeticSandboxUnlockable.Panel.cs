using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.Sandbox
{
    /// <summary>
    /// The cosmetic as the sandbox's grid shows it: its models on the preview body, its colour, its
    /// extra pieces, the prompts (role previews) it has, and its spawn, despawn and colour panel
    /// animations.
    /// </summary>
    public partial class CosmeticSandboxUnlockable
    {
        private const float ANIMATION_DURATION = 0.2f;

        public CosmeticHandleAnim handleAnim = new CosmeticHandleAnim();
        public CosmeticColorController colorController = new CosmeticColorController();

        /// <summary>The cosmetic's extra pieces, each with its own colour buttons.</summary>
        public List<SandboxUnlockable> unlockableExtension = new List<SandboxUnlockable>();

        /// <summary>The role previews the cosmetic offers, by role name.</summary>
        public SandboxPrompt[] prompts = new SandboxPrompt[0];

        /// <summary>The cosmetic's button (the object that takes the presses).</summary>
        public GameObject uButton;

        public EGenderType gender;

        [SerializeField] private Transform colorPanel;

        private readonly List<GameObject> attachedAssets = new List<GameObject>();

        /// <summary>
        /// Puts the models on the body: each on the body part the mapping names for it (first under
        /// the entity type, then its own name), or on the cosmetic itself when the body has no such
        /// part. A variant (not a base unlockable) wears the cosmetic's colour; a decal lies flat.
        /// </summary>
        public void AttachUnlockableAssets(Transform[] bodyParts, GameObject[] assets, Dictionary<string, string> mapping,
            bool isBaseUnlockable, bool isDecal, AttachedEntityType entityType)
        {
            foreach (GameObject asset in assets ?? new GameObject[0])
            {
                if (asset == null)
                    continue;
                if (!mapping.TryGetValue(entityType + "/" + asset.name, out string partName) && !mapping.TryGetValue(asset.name, out partName))
                    partName = asset.name;
                Transform part = bodyParts?.FirstOrDefault(b => b != null && b.name == partName) ?? transform;
                GameObject model = Instantiate(asset, part);
                model.name = asset.name;
                if (isDecal)
                {
                    Vector3 scale = model.transform.localScale;
                    model.transform.localScale = new Vector3(scale.x, scale.y, 0f);
                }
                if (!isBaseUnlockable && colorController.material != null)
                {
                    foreach (Renderer modelRenderer in model.GetComponentsInChildren<Renderer>())
                        modelRenderer.material = colorController.material;
                }
                attachedAssets.Add(model);
            }
        }

        /// <summary>Gives a flat (decal) model its depth back, unless the cosmetic is a decal.</summary>
        public void RemoveIsDecal(GameObject model)
        {
            if (handleAnim.isDecal)
                return;
            Vector3 scale = model.transform.localScale;
            if (scale.z == 0f)
                model.transform.localScale = new Vector3(scale.x, scale.y, scale.x);
        }

        /// <summary>Shrinks the cosmetic away, then hides it.</summary>
        public void RunDespawnCosmeticAnimation()
        {
            Tween tween = transform.DOScale(0f, ANIMATION_DURATION);
            tween.OnComplete(() => gameObject.SetActive(false));
        }

        /// <summary>Opens or closes the cosmetic's colour panel, as the colour panel setting says.</summary>
        public void ColorMenu()
        {
            if (colorPanel == null)
                return;
            bool open = GameSettingsHandler.SandboxUserSettings.colorPanelOn;
            if (open)
                colorPanel.gameObject.SetActive(true);
            Tween tween = colorPanel.DOScale(open ? 1f : 0f, ANIMATION_DURATION);
            if (!open)
                tween.OnComplete(() => colorPanel.gameObject.SetActive(false));
            handleAnim.SetAnimationTween(Anim_Type.OpenAndCloseColorPanel, tween);
        }
    }

    /// <summary>
    /// How a cosmetic of the grid is shown (a decal, a banner, set up in the UI) and the animations
    /// it runs.
    /// </summary>
    public class CosmeticHandleAnim
    {
        public bool isDecal;
        public bool isBanner;
        public bool isUISetup;

        private readonly Dictionary<Anim_Type, Tween> tweens = new Dictionary<Anim_Type, Tween>();

        /// <summary>The animation of the kind while it runs; null when none does.</summary>
        public Tween ReturnSpecificAnimationTween(Anim_Type type) =>
            tweens.TryGetValue(type, out Tween tween) && tween.IsActive() ? tween : null;

        public void SetAnimationTween(Anim_Type type, Tween tween) => tweens[type] = tween;
    }

    /// <summary>
    /// A cosmetic's colour: its material and, for the cycling colours, where the cycle is (a 16
    /// second round of hues).
    /// </summary>
    [Serializable]
    public class CosmeticColorController
    {
        private const float CYCLE_SECONDS = 16f;

        public Material material;
        public ColorType colorType;
        public float timer;

        /// <summary>Takes the colour; a cycling one shows the hue its timer is at.</summary>
        public void InitializeSetup(ColorType color, float cycleTimer, bool cycling)
        {
            colorType = color;
            timer = cycleTimer % CYCLE_SECONDS;
            if (cycling && material != null)
                material.color = Color.HSVToRGB(timer / CYCLE_SECONDS, 1f, 1f);
        }
    }

    /// <summary>A cosmetic's preview for a role, by the role's name.</summary>
    [Serializable]
    public class SandboxPrompt
    {
        public string name;
        public SandboxPreviewButton previewButton;
    }

    /// <summary>The button that shows a cosmetic's role preview.</summary>
    public class SandboxPreviewButton : MonoBehaviour
    {
        [SerializeField] private Toggle toggle;

        public bool IsSelected { get; private set; }

        /// <summary>Shows this preview.</summary>
        public void SelectPreview()
        {
            IsSelected = true;
            if (toggle != null)
                toggle.isOn = true;
        }
    }
}
