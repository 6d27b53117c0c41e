using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.GameHandlers.SpecialBehaviour
{
    /// <summary>
    /// The minimap panel: opening and closing it, the layer of the dimension shown, world to map
    /// positions, the blood moons, the safe zone, the sandbox teleport and the tracker's dots.
    /// </summary>
    public partial class MiniMapHandler
    {
        private static readonly int OpenId = Animator.StringToHash("Open");

        /// <summary>The icons of the marked tasks' alerts, by icon index (0 is none).</summary>
        [SerializeField] private Sprite[] taskAlertIcons = new Sprite[0];
        [SerializeField] private Image trackerDotPrefab;
        [SerializeField] private float navigationSpeed = 10f;

        private readonly List<Image> trackerDots = new List<Image>();
        private Vector2[] trackerPositions = new Vector2[0];

        public bool IsOpen { get; private set; }

        /// <summary>The entity the minimap follows: the local player's.</summary>
        private PlayableEntity playableEntity => PlayableEntity.Instance;

        /// <summary>The player's dot goes where the followed player stands, on the minimap.</summary>
        private void FixedUpdate()
        {
            myTargetLocation = WorldPositionToMinimapPosition(GetParentTransform().position);
        }

        /// <summary>A world position on the current layer of the minimap.</summary>
        public Vector2 WorldPositionToMinimapPosition(Vector2 worldPosition)
        {
            var layer = currentLayer.baseLayer;
            return new Vector2(worldPosition.x * layer.xFactor + layer.xOffset, worldPosition.y * layer.yFactor + layer.yOffset);
        }

        /// <summary>Shows the layer of the dimension the player went to.</summary>
        private void MapDimensionChange(EMapDimension dimension)
        {
            if (!miniLayers.TryGetValue(dimension, out var layer))
                return;
            if (currentLayer.roomNameObject != null)
                currentLayer.roomNameObject.SetActive(false);
            currentLayer = layer;
            mapImage.sprite = layer.baseLayer.miniMapSprite;
            meetingIconImage.gameObject.SetActive(layer.baseLayer.showMeetingIcon);
            if (layer.roomNameObject != null)
                layer.roomNameObject.SetActive(true);
        }

        public void OpenPanel()
        {
            IsOpen = true;
            uiMapHandler.gameObject.SetActive(true);
            uiAnimator.SetBool(OpenId, true);
            onMiniMapOpened?.Invoke();
        }

        public void ClosePanel()
        {
            IsOpen = false;
            uiMapHandler.ClosePanel();
            uiAnimator.SetBool(OpenId, false);
            onMiniMapClosed?.Invoke();
        }

        public void TogglePanel()
        {
            if (IsOpen)
                ClosePanel();
            else
                OpenPanel();
        }

        /// <summary>While the map is open, navigation moves the sandbox teleport crosshair.</summary>
        private void OnNavigateMinimap(Vector2 direction)
        {
            if (IsOpen && teleportCrosshair != null && teleportCrosshair.gameObject.activeSelf)
                teleportCrosshair.rectTransform.anchoredPosition += direction * navigationSpeed;
        }

        /// <summary>The host puts the blood moons in a random order of their places and shows them.</summary>
        private void RandomiseBloodMoonPos()
        {
            UpdateBloodMoonImagesFromNetwork(bloodMoonPositions.OrderBy(_ => UnityEngine.Random.value).ToArray());
        }

        /// <summary>Shows the blood moons at the places given.</summary>
        private void UpdateBloodMoonImagesFromNetwork(Vector2[] positions)
        {
            bloodMoonPositions = positions;
            for (var i = 0; i < positions.Length && i < bloodMoonImages.Length; i++)
                bloodMoonImages[i].transform.position = WorldPositionToMinimapPosition(positions[i]);
        }

        /// <summary>Shows the safe zone (when on) at its place and size on the map.</summary>
        private void UpdateSafeZone()
        {
            safeZoneOverlay.gameObject.SetActive(showSafeZone);
            if (safeZoneMaterial == null)
                return;
            safeZoneMaterial.SetVector("_Center", WorldPositionToMinimapPosition(safeZonePosition));
            safeZoneMaterial.SetFloat("_Radius", safeZoneRadius);
        }

        /// <summary>Turns the safe zone's ring on or off.</summary>
        public void ToggleBorderRing()
        {
            isSafeZoneRingVisible = !isSafeZoneRingVisible;
            showSafeZone = isSafeZoneRingVisible;
            UpdateSafeZone();
        }

        /// <summary>The sandbox teleport starts over: its button shows, its crosshair does not.</summary>
        private void Sandbox_ResetTeleport()
        {
            teleportButton.gameObject.SetActive(true);
            teleportCrosshair.gameObject.SetActive(false);
            teleportCrosshairHintText.gameObject.SetActive(false);
        }

        /// <summary>The sandbox tools show while the map is open.</summary>
        private void Sandbox_CheckToToggleHUDVisibility()
        {
            if (sandboxToolParent != null)
                sandboxToolParent.gameObject.SetActive(IsOpen);
        }

        /// <summary>Where the other living players are, for the tracker.</summary>
        private Vector2[] GetPlayerPositionForTracker() =>
            PlayableEntity.PlayableEntities.Values
                .Where(entity => entity != null && !entity.IsLocal && entity.IsAlive)
                .Select(entity => (Vector2)entity.transform.position)
                .ToArray();

        /// <summary>Takes the tracked positions every frame while the tracker's dots show.</summary>
        private IEnumerator RealtimePlayerPositionUpdate(Func<Vector2[]> getPositions)
        {
            while (showTrackerDots)
            {
                trackerPositions = getPositions();
                yield return null;
            }
            trackerPositions = new Vector2[0];
        }

        /// <summary>A dot on the map for each tracked position; none when the dots are off.</summary>
        private void UpdateDots()
        {
            int count = showTrackerDots ? trackerPositions.Length : 0;
            while (trackerDots.Count < count && trackerDotPrefab != null)
                trackerDots.Add(Instantiate(trackerDotPrefab, specialBlipParent));
            for (var i = 0; i < trackerDots.Count; i++)
            {
                trackerDots[i].gameObject.SetActive(i < count);
                if (i < count)
                    trackerDots[i].transform.localPosition = WorldPositionToMinimapPosition(trackerPositions[i]);
            }
        }
    }
}
