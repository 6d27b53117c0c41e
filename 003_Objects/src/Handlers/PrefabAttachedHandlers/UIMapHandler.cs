/*
 * Drives the in-game minimap panel each frame from the parent MiniMapHandler. The player's
 * projected position goes into the map material; the target, esper and blood-moon icons are placed
 * by world-to-minimap conversion; the sabotage and target icons are sized by distance. Awake makes
 * per-instance copies of the map and safe-zone materials so shader changes stay local, and
 * OnDestroy destroys those copies. MapDimensionChange swaps the shown layer and passes its bounds
 * to the MiniMapHandler. UpdateSafeZone reads currentLayer, so a layer must be chosen before it
 * runs.
 */
using System.Linq;
using Handlers.GameHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Managers;
using UnityEngine;
using UnityEngine.UI;
using Utilities;

namespace Handlers.PrefabAttachedHandlers
{
    public partial class UIMapHandler : MonoBehaviour
    {
        /// <summary>
        /// Map layer for each dimension; MapDimensionChange picks from it and ignores dimensions
        /// with no entry.
        /// </summary>
        [SerializeField] private SerializableDictionary<EMapDimension, MiniMapHandler.BaseMiniMapLayer> miniMaps;

        [SerializeField] private Image map;
        [SerializeField] private Image meetingIconImage;
        private Vector2 myLocation;
        /// <summary>
        /// Protected so subclasses can cast it to their own minimap type, as GodzillaUIMapHandler
        /// does in its Start.
        /// </summary>
        protected MiniMapHandler miniMapHandlerObj;

        private Material safeZoneMaterial;

        [SerializeField] private Image safeZoneOverlay;
        [SerializeField] private Image sabotageImage;
        [SerializeField] private Image[] targetImages;
        /// <summary>
        /// Animator of each target image, in the same order as targetImages.
        /// </summary>
        private Animator[] targetImagesAnimators;

        [SerializeField] private Image[] bloodMoonImages;
        [SerializeField] private GameObject bloodMoonParent;

        [SerializeField] private Image esperImage;

        [SerializeField] private RectTransform specialBlipParent;

        private MiniMapHandler.BaseMiniMapLayer currentLayer;
        
        private void Awake()
        {
            // The panel shows the minimap it lies under.
            miniMapHandlerObj ??= GetComponentInParent<MiniMapHandler>();
            // A UI Image's material is not copied per instance, so it is copied here; later
            // SetFloat and SetTexture calls then change only this panel's map.
            map.material = Instantiate(map.material);
            safeZoneMaterial = Instantiate(safeZoneOverlay.material);
            safeZoneOverlay.material = safeZoneMaterial;

            targetImagesAnimators = targetImages.Select(t => t.GetComponent<Animator>()).ToArray();
        }

        protected virtual void Start()
        {
            SessionServiceBase session = ServiceResolver.ServiceResolver.ResolveSessionService();
        }
        

        /// <summary>
        /// Destroys the two copies made in Awake, which map.material and safeZoneOverlay.material
        /// hold at this point.
        /// </summary>
        private void OnDestroy()
        {
            Destroy(map.material);
            Destroy(safeZoneOverlay.material);
        }
        
        public Vector2 WorldPositionToMinimapPosition(Vector2 worldPosition)
        {
            return miniMapHandlerObj.WorldPositionToMinimapPosition(worldPosition);
        }

        #region Position Updates

        private void Update()
        {
            // The local map is the map material and hides the Image field for the rest of Update.
            var map = this.map.material;

            // Runs every frame and assumes miniMapHandlerObj has been set (Awake: the minimap it lies under).
            myLocation = miniMapHandlerObj.WorldPositionToMinimapPosition(miniMapHandlerObj.GetParentTransform().position);

            map.SetFloat("_Unit_Grid_X", myLocation.x);
            map.SetFloat("_Unit_Grid_Y", myLocation.y);

            // Both target images are placed on the pirate center.
            targetImages[0].transform.localPosition = targetImages[1].transform.localPosition =
                miniMapHandlerObj.WorldPositionToMinimapPosition(miniMapHandlerObj.GetPirateCenter().position);
            esperImage.transform.localPosition = miniMapHandlerObj.WorldPositionToMinimapPosition(miniMapHandlerObj.GetNearestObjective(true));
            ManageSpecialBlips();
            
            // manage sabotage icon size
            var sabotageDist =
                Vector2.Distance(
                    miniMapHandlerObj.WorldPositionToMinimapPosition(miniMapHandlerObj.GetParentTransform().position / 10),
                    miniMapHandlerObj.WorldPositionToMinimapPosition(GameplayManager.Instance.GetSabotageTransform().position / 10));
            // Both positions are divided by 10 before conversion. When the material's _Show_Icon
            // is 0, the 18×18 size is divided by the distance, which is floored at 0.55: distance
            // 2 gives 9×9, and distance 0.3 uses 0.55 and gives about 32.7×32.7. Otherwise the
            // size stays 18×18. The same size goes to the sabotage image and both target images.
            sabotageImage.rectTransform.sizeDelta = targetImages[0].rectTransform.sizeDelta = targetImages[1].rectTransform.sizeDelta = map.GetFloat("_Show_Icon") == 0
                ? new Vector2(18, 18) / Mathf.Max(sabotageDist, 0.55f)
                : new Vector2(18, 18);


            //To ensure this information doesn't 'leak', we'll show the BloodMoon Strobe to everyone, and just hide it when it isn't needed for anyone.
            bloodMoonImages[0].enabled = bloodMoonImages[1].enabled =
                BloodmoonManager.Instance != null && BloodmoonManager.Instance.IsBloodMoonRising();
            // The whole blood-moon group hides during a minigame, whatever the moon's state.
            bloodMoonParent.SetActive(!MinigameEventManager.Instance.IsMinigameActive());
            bloodMoonImages[0].transform.localPosition = bloodMoonImages[1].transform.localPosition =
                miniMapHandlerObj.WorldPositionToMinimapPosition(miniMapHandlerObj.GetParentTransform().position);
        }
        #endregion


        #region Special
        /// <summary>
        /// The parameter is a template; the clone goes under specialBlipParent with a centered
        /// pivot and is the Image returned.
        /// </summary>
        public Image CreateSpecialBlip(Image specialBlip)
        {
            specialBlip = Instantiate(specialBlip, specialBlipParent);
            specialBlip.rectTransform.pivot = new Vector2(0.5f, 0.5f);
            return specialBlip;
        }
        private void MapDimensionChange(EMapDimension newDimension)
        {
            if (miniMaps.TryGetValue(newDimension, out var value))
            {
                MiniMapHandler.BaseMiniMapLayer newLayer = value;

                // The previous layer stays visible at half alpha rather than being hidden.
                if (currentLayer != null)
                    currentLayer.CanvasGroup.alpha = .5f;


                currentLayer = newLayer;
                currentLayer.CanvasGroup.alpha = 1;
                miniMapHandlerObj.SetMapBounds(newDimension, currentLayer);

                // The shader resolution is LocalContextSize on both axes.
                map.material.SetVector("_LocalContextResolution", new Vector2(currentLayer.LocalContextSize, currentLayer.LocalContextSize));
                map.material.SetTexture("_MApTex", currentLayer.MapSprite.texture);
                map.sprite = currentLayer.MapSprite;
            }
            
        }
        public MiniMapHandler.BaseMiniMapLayer GetCurrentMiniMapLayer()
        {
            return currentLayer;
        }

        #endregion
        
        #region Safe Zone

        /// <summary>
        /// Needs currentLayer to be set and, when Doctor Bonk is active, at least four safe-zone
        /// meshes, since indices 1 to 3 are read.
        /// </summary>
        private void UpdateSafeZone()
        {
            // Layer context size over the map image's width; for example, 1000 over 500 gives 2.
            var worldToPixelRatio = currentLayer.LocalContextSize / map.preferredWidth;
            // 1270 / 300 ≈ 4.233; it is used only to scale the cutout radius.
            const float rangePerArea = 1270f / 300;
            
            // let's just assume safe zone objective meshes parent is always the same and doesn't move
            var safeZoneParentPos = ((Vector2)miniMapHandlerObj.transform.position  - (Vector2)map.transform.localPosition)
                * worldToPixelRatio;
            
            // workaround: adjust for Dr Bonk
            var safeZones = GameplayManager.Instance.objectives.safeZoneMeshes;
            // With Doctor Bonk active, the combined area of zones 1 and 2 is passed on; otherwise
            // 0 is passed.
            float mainZoneArea = GameplayManager.Instance.IsDoctorBonkActive() ? safeZones[1].GetArea() + safeZones[2].GetArea() : 0f;

            // find and apply to map blips
            var overlappedBlips =
                GameplayManager.Instance.GetCurrentSafeZoneMesh().GetOverlappedMapBlips(mainZoneArea);

            // special Bonk cutout handling
            if (GameplayManager.Instance.IsDoctorBonkActive())
            {
                safeZoneMaterial.SetFloat("_isCutout", 1);
                var holePosition = (Vector2)safeZones[3].transform.position - safeZoneParentPos;
                safeZoneMaterial.SetVector("_cutoutPosition",
                    miniMapHandlerObj.WorldPositionToMinimapPosition(holePosition));
                // For example, a radius of 30 on a map 300 wide gives 30 × 4.233 / 300 ≈ 0.42.
                safeZoneMaterial.SetFloat("_cutoutSize",
                    safeZones[3].GetRadius() * rangePerArea / map.rectTransform.rect.width);
            }
            else
            {
                safeZoneMaterial.SetFloat("_isCutout", 0);
            }
            
            // These two values are set on every call, whether Doctor Bonk is active or not.
            safeZoneMaterial.SetVector("_minScreenSize", Match.Instance.tilemap.CellSize);
            safeZoneMaterial.SetInt("_bIgnoreCutout", 0);
        }

        public void SetSafeZoneOverlayActive(bool active)
        {
            safeZoneOverlay.gameObject.SetActive(active);
        }

        #endregion
    }
}
