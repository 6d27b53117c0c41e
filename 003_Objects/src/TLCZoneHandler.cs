/*
 * Places the shrinking zone, kept in GameManager as the red ring, and its next target, kept in the
 * config as the blue ring, at the start of each round. StartRound either builds a fresh layout
 * from the player's grid spawn area and the config sizes, or replays a stored blue ring step by
 * step according to specificZoneChange. Both paths end by pushing the blue ring to the minimap and
 * fading in the zone text. SetNewZone records each zone in the fields and in GameManager, Init
 * must run first because it caches the material that the replay path writes mask values into, and
 * EndGame hides the minimap ring and updates stats.
 */
using Managers.GameManagers;
using System;
using System.Collections.Generic;
using Handlers.GameHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using UnityEngine;
using TMPro;
using System.Linq;
using DG.Tweening;

public class TLCZoneHandler : Singleton<TLCZoneHandler>
{
    public MeshRenderer zoneMeshRenderer;
    [SerializeField] private float zoneChangeDuration = 20f;
    [SerializeField] Handlers.GameHandlers.SpecialBehaviour.MiniMapHandler miniMapHandler;
    /// <summary>
    /// Indexed by GameManager.playerGridPos; each entry's position and rect size bound the area the
    /// first zone is derived from.
    /// </summary>
    public RectTransform[] zoneSpawnArea;
    /// <summary>
    /// Set to zoneSize plus zoneShrinkRate, the radius of the first zone in both StartRound paths.
    /// </summary>
    public float firstRadius;
    /// <summary>
    /// Set to zoneSize, except in the tutorial, where it is forced to 580.
    /// </summary>
    public float initialZoneRadius;

    private Material zoneMeshMaterial;

    /// <summary>
    /// Written by SetNewZone's third argument.
    /// </summary>
    private float timeSinceRingChange;
    private bool ringShowing;

    private Vector2 currentZoneCenter;
    private float currentZoneRadius;
    /// <summary>
    /// Target values are mirrored into GameManager's red ring by SetNewZone.
    /// </summary>
    public Vector2 targetZoneCenter;
    public float targetZoneRadius;

    /// <summary>
    /// Used as the fade delay in ShowSafeZoneText.
    /// </summary>
    private float timeUntilTextDisable = -1;

    public void Init()
    {
        // Renderer.material hands back this renderer's own material instance, so the mask values
        // below affect only this zone mesh. The mask is parked at offset (-1, -1) with size 0.01
        // until a round sets real values.
        zoneMeshMaterial = zoneMeshRenderer.material;
        zoneMeshMaterial.SetFloat("_MaskOffsetX", -1);
        zoneMeshMaterial.SetFloat("_MaskOffsetY", -1);
        zoneMeshMaterial.SetFloat("_MaskSize", 0.01f);

        // GameObject.Find only finds active objects, so this panel path must exist and be active.
        // Every RectTransform named "MapRing" under it scales to 1 over 0.1 seconds.
        foreach (RectTransform zoneMapDisplay in GameObject.Find("/Canvas/In-Game/MiniMapPanel").GetComponentsInChildren<RectTransform>())
        {
            if (zoneMapDisplay.gameObject.name == "MapRing")
            {
                zoneMapDisplay.DOScale(1f, 0.1f);
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void StartRound()
    {
        foreach (RectTransform zoneMapDisplay in GameObject.Find("/Canvas/In-Game/MiniMapPanel").GetComponentsInChildren<RectTransform>())
        {
            if (zoneMapDisplay.gameObject.name == "MapRing")
            {
                zoneMapDisplay.DOScale(1f, 0.1f);
            }
        }

        // A fresh layout is generated unless specificZone is set and the stored grid position,
        // blue ring centre and blue ring radius are all non-zero.
        if (!GameManager.Instance.myConfig.specificZone || GameManager.Instance.myConfig.specificZoneGridPos == 0 || GameManager.Instance.myConfig.blueRingCenter == Vector2.zero || GameManager.Instance.myConfig.blueRingRadius == 0)
        {
            // Example: zoneSize 400 and zoneShrinkRate 100 give firstRadius 500 and
            // initialZoneRadius 400.
            firstRadius = (GameManager.Instance.myConfig.zoneSize + GameManager.Instance.myConfig.zoneShrinkRate);
            initialZoneRadius = GameManager.Instance.myConfig.zoneSize;

            int gridPosition = GameManager.Instance.playerGridPos;
            Vector2 startPos = Vector2.zero;
            Vector2 finalPositionWithMinimumZoneIncluded = Vector2.zero;
            // A missing spawn area falls back to the origin with a zero size.
            Vector2 center = zoneSpawnArea[gridPosition] ? (Vector2)zoneSpawnArea[gridPosition].transform.position : Vector2.zero;
            // The spawn area's world position and rect size define where the first zone may start.
            Vector2 areaSize = zoneSpawnArea[gridPosition] ? zoneSpawnArea[gridPosition].rect.size : Vector2.zero;

            if (!GameManager.Instance.myConfig.optimiseRightSideClient)
            {
                startPos = new Vector2(UnityEngine.Random.Range(center.x - areaSize.x / 2f, center.x + areaSize.x / 2f),
                UnityEngine.Random.Range(center.y - areaSize.y / 2f, center.y + areaSize.y / 2f));
            }

            // Starts from the area's centre and pulls each axis inward by a quarter of the area
            // size: for centre (300, -200) and size (200, 100), this gives (250, -175). An axis of
            // exactly 0 moves in the positive direction.
            startPos = center;
            startPos.x = startPos.x > 0 ? ((float)Math.Min(startPos.x, startPos.x - 0.25f * areaSize.x)) : ((float)Math.Max(startPos.x, startPos.x + 0.25f * areaSize.x));
            startPos.y = startPos.y > 0 ? ((float)Math.Min(startPos.y, startPos.y - 0.25f * areaSize.y)) : ((float)Math.Max(startPos.y, startPos.y + 0.25f * areaSize.y));

            // A start within zoneSize of the origin, or any start in the tutorial, is kept.
            // Otherwise it is projected onto the circle of radius zoneSize and shifted by (1, 1):
            // with zoneSize 400, (600, 0) becomes (401, 1).
            finalPositionWithMinimumZoneIncluded = (Vector2.Distance(new Vector2(0f, 0f), startPos) <= firstRadius - GameManager.Instance.myConfig.zoneShrinkRate) || GameManager.Instance.isInTutorial ? startPos : (new Vector2(0f, 0f) + ((startPos - new Vector2(0f, 0f)).normalized * (firstRadius - GameManager.Instance.myConfig.zoneShrinkRate))) + Vector2.one;

            // Grid position 9 always centres the first zone at the origin.
            if (gridPosition == 9)
                finalPositionWithMinimumZoneIncluded = Vector2.zero;

            Debug.Log("FIRST ZONE TO APPEAR IS SPAWNING AT AREA " + gridPosition + " at position values " + finalPositionWithMinimumZoneIncluded);

            SetNewZone(finalPositionWithMinimumZoneIncluded, firstRadius);

            Vector2 destinationPosToReachInNextZone;

            // Both branches draw each axis between the clamped position and startPos and differ
            // only in which bound comes first. When no clamping happened, both bounds are equal
            // and the destination is startPos.
            destinationPosToReachInNextZone = (Vector2.Distance(finalPositionWithMinimumZoneIncluded, startPos) <= (finalPositionWithMinimumZoneIncluded - new Vector2(0f, 0f)).magnitude || GameManager.Instance.isInTutorial) ?
                new Vector2(UnityEngine.Random.Range(finalPositionWithMinimumZoneIncluded.x, startPos.x), UnityEngine.Random.Range(finalPositionWithMinimumZoneIncluded.y, startPos.y)) :
                new Vector2(UnityEngine.Random.Range(startPos.x, finalPositionWithMinimumZoneIncluded.x), UnityEngine.Random.Range(startPos.y, finalPositionWithMinimumZoneIncluded.y));

            if (GameManager.Instance.isInTutorial)
            {
                // The tutorial mirrors the destination through the origin.
                destinationPosToReachInNextZone = -finalPositionWithMinimumZoneIncluded;
                initialZoneRadius = 580;
                GameManager.Instance.myConfig.blueRingRadius = (int)(initialZoneRadius / 3);
            }

            GameManager.Instance.myConfig.blueRingCenter = destinationPosToReachInNextZone;
            // The blue radius is truncated to an integer value: an initial radius of 400 with a
            // shrink rate of 100 gives 300.
            GameManager.Instance.myConfig.blueRingRadius = (int)(initialZoneRadius - GameManager.Instance.myConfig.zoneShrinkRate);

            if (!GameManager.Instance.myConfig.applyRings)
            {
                // With rings off, the blue ring collapses to radius 1 at the origin.
                GameManager.Instance.myConfig.blueRingCenter = new Vector2(0f, 0f);
                GameManager.Instance.myConfig.blueRingRadius = 1f;
            }

            // When the first zone's centre lies outside the blue radius, or rings are off, the
            // destination is redrawn between startPos and a point at firstRadius minus twice the
            // shrink rate in startPos's direction. The radius becomes initialZoneRadius minus
            // zoneSize times a factor of 1.1 to 1.3 divided by the player count: with 400, 400, 4
            // players and factor 1.2, that is 280.
            if (Vector2.Distance(new Vector2(0f, 0f), finalPositionWithMinimumZoneIncluded) > GameManager.Instance.myConfig.blueRingRadius || !GameManager.Instance.myConfig.applyRings)
            {
                Vector2 scaledFinalPosWithoutMinimumReq = (new Vector2(0f, 0f) + ((startPos - new Vector2(0f, 0f)).normalized * (firstRadius - GameManager.Instance.myConfig.zoneShrinkRate * 2)));

                destinationPosToReachInNextZone = (Vector2.Distance(scaledFinalPosWithoutMinimumReq, startPos) <= (scaledFinalPosWithoutMinimumReq - new Vector2(0f, 0f)).magnitude && GameManager.Instance.myConfig.applyRings) ?
                new Vector2(UnityEngine.Random.Range(scaledFinalPosWithoutMinimumReq.x, startPos.x), UnityEngine.Random.Range(scaledFinalPosWithoutMinimumReq.y, startPos.y)) :
                new Vector2(UnityEngine.Random.Range(startPos.x, scaledFinalPosWithoutMinimumReq.x), UnityEngine.Random.Range(startPos.y, scaledFinalPosWithoutMinimumReq.y));

                GameManager.Instance.myConfig.blueRingCenter = destinationPosToReachInNextZone;
                GameManager.Instance.myConfig.blueRingRadius = (int)(initialZoneRadius - GameManager.Instance.myConfig.zoneSize * (UnityEngine.Random.Range(1.1f, 1.3f) / GameManager.Instance.players.Count));
            }

            // If the destination still lies outside the blue radius, the centre is redrawn between
            // it and a point at the blue radius minus twice the shrink rate in its direction. Both
            // branches use the same two bounds.
            if (Vector2.Distance(new Vector2(0f, 0f), destinationPosToReachInNextZone) > GameManager.Instance.myConfig.blueRingRadius)
            {
                Vector2 argh = (new Vector2(0f, 0f) + ((destinationPosToReachInNextZone - new Vector2(0f, 0f)).normalized * (GameManager.Instance.myConfig.blueRingRadius - GameManager.Instance.myConfig.zoneShrinkRate * 2)));
                Debug.Log("CLIENT SIDE " + argh.ToString());
                GameManager.Instance.myConfig.blueRingCenter = (Vector2.Distance(argh, destinationPosToReachInNextZone) <= (argh - new Vector2(0f, 0f)).magnitude && !GameManager.Instance.myConfig.holdZone) ?
                new Vector2(UnityEngine.Random.Range(argh.x, destinationPosToReachInNextZone.x), UnityEngine.Random.Range(argh.y, destinationPosToReachInNextZone.y)) :
                new Vector2(UnityEngine.Random.Range(destinationPosToReachInNextZone.x, argh.x), UnityEngine.Random.Range(destinationPosToReachInNextZone.y, argh.y));
            }

            // Only the tutorial sets the current radius here, and it reapplies the tutorial's blue
            // radius of 193 (580 / 3, truncated) after the steps above replaced it.
            currentZoneCenter = finalPositionWithMinimumZoneIncluded;
            if (GameManager.Instance.isInTutorial)
            {
                initialZoneRadius = 580;
                currentZoneRadius = initialZoneRadius;
                GameManager.Instance.myConfig.blueRingRadius = (int)(initialZoneRadius / 3);
            }

            if (!GameManager.Instance.myConfig.applyRings)
                GameManager.Instance.myConfig.blueRingRadius = 1f;
        }

        else
        {
            // Replay path: the radii are recomputed exactly as in the generation path, while the
            // stored blue radius becomes the shrunk radius used at the final step.
            float originalMapScale = (GameManager.Instance.myConfig.zoneSize + GameManager.Instance.myConfig.zoneShrinkRate);
            float newRadius = (GameManager.Instance.myConfig.zoneSize);
            float newRadiusShrinked = GameManager.Instance.myConfig.blueRingRadius;

            Vector2 blueRingCenterNow = GameManager.Instance.myConfig.blueRingCenter;

            firstRadius = originalMapScale;
            initialZoneRadius = newRadius;

            Vector2 startPos = blueRingCenterNow;

            if (GameManager.Instance.specificZoneChange == 1)
            {
                // Step 1 places the first zone at the stored blue centre, clamped to zoneSize from
                // the origin, without the (1, 1) shift of the generation path.
                currentZoneCenter = (Vector2.Distance(new Vector2(0f, 0f), startPos) <= firstRadius - GameManager.Instance.myConfig.zoneShrinkRate) || (GameManager.Instance.isInTutorial) ? startPos : (new Vector2(0f, 0f) + ((startPos - new Vector2(0f, 0f)).normalized * (firstRadius - GameManager.Instance.myConfig.zoneShrinkRate)));
                Debug.Log("SETTING FIRST CENTER TO " + currentZoneCenter.ToString());
                SetNewZone(currentZoneCenter, firstRadius);
                if (GameManager.Instance.isInTutorial)
                {
                    initialZoneRadius = 580;
                    currentZoneRadius = initialZoneRadius;
                    GameManager.Instance.myConfig.blueRingRadius = (int)(initialZoneRadius / 3);
                }
            }

            // SetNewZone changes only the red ring, so reading blueRingCenter again after it
            // returns gives this same stored centre.
            Vector2 jumpZone1 = GameManager.Instance.myConfig.blueRingCenter;
            Vector2 jumpZone2 = jumpZone1;

            if (GameManager.Instance.specificZoneChange == 2)
            {
                currentZoneCenter = jumpZone1;

                Vector2 center2 = blueRingCenterNow;

                // The clamp radius here is the length of (firstRadius, firstRadius), that is
                // firstRadius times the square root of 2: 500 gives about 707.1.
                Vector2 position = (Vector2.Distance(new Vector2(0f, 0f), center2) <= (new Vector2(0f, 0f) - (Vector2.one * firstRadius)).magnitude || GameManager.Instance.isInTutorial) ? center2 : (new Vector2(0f, 0f) + ((center2 - new Vector2(0f, 0f)).normalized * ((new Vector2(0f, 0f) - (Vector2.one * firstRadius)).magnitude)));

                SetNewZone(position, firstRadius);
                jumpZone2 = GameManager.Instance.myConfig.blueRingCenter;
                if (GameManager.Instance.isInTutorial)
                {
                    initialZoneRadius = 580;
                    currentZoneRadius = initialZoneRadius;
                    GameManager.Instance.myConfig.blueRingRadius = (int)(initialZoneRadius / 3);
                }
            }

            // Steps 3 and above replay the first zone, then the second zone at initialZoneRadius;
            // steps 4 and 5 pass a timeSinceRingChange of 0. They then snap both current and
            // target to the stored blue ring so the zone appears already shrunk.
            if (GameManager.Instance.specificZoneChange >= 3)
            {
                Vector2 position = (Vector2.Distance(new Vector2(0f, 0f), blueRingCenterNow) <= (new Vector2(0f, 0f) - (Vector2.one * firstRadius)).magnitude || GameManager.Instance.isInTutorial) ? blueRingCenterNow : (new Vector2(0f, 0f) + ((blueRingCenterNow - new Vector2(0f, 0f)).normalized * ((new Vector2(0f, 0f) - (Vector2.one * firstRadius)).magnitude)));

                SetNewZone(position, firstRadius);
                currentZoneCenter = jumpZone2;
                Vector2 destinationPos = Vector2.zero;
                if (GameManager.Instance.specificZoneChange == 3)
                    SetNewZone(currentZoneCenter, initialZoneRadius);

                if (GameManager.Instance.specificZoneChange == 4)
                {
                    currentZoneCenter = jumpZone2;

                    destinationPos = GameManager.Instance.myConfig.blueRingCenter;
                    SetNewZone(currentZoneCenter, initialZoneRadius, 0);
                    currentZoneCenter = jumpZone2;
                }

                if (GameManager.Instance.specificZoneChange == 5)
                {
                    currentZoneCenter = jumpZone1;
                    destinationPos = GameManager.Instance.myConfig.blueRingCenter;
                    SetNewZone(currentZoneCenter, initialZoneRadius, 0);
                    currentZoneCenter = jumpZone1;
                }

                currentZoneCenter = GameManager.Instance.myConfig.blueRingCenter;
                currentZoneRadius = newRadiusShrinked;
                targetZoneCenter = GameManager.Instance.myConfig.blueRingCenter;
                targetZoneRadius = newRadiusShrinked;
                // The mask is written directly, which needs the material cached by Init.
                zoneMeshMaterial.SetFloat("_MaskOffsetX", currentZoneCenter.x);
                zoneMeshMaterial.SetFloat("_MaskOffsetY", currentZoneCenter.y);
                zoneMeshMaterial.SetFloat("_MaskSize", currentZoneRadius);
            }
        }

        // Runs after both paths, so the minimap always shows the config's blue ring for this
        // round.
        miniMapHandler.SetBlueRing(GameManager.Instance.myConfig.blueRingCenter, GameManager.Instance.myConfig.blueRingRadius);
        miniMapHandler.UpdateRing();

        foreach (TextMeshProUGUI zoneText in GameObject.Find("/Canvas/In-Game/GameUI").GetComponentsInChildren<TextMeshProUGUI>())
        {
            if (zoneText && zoneText.gameObject.name == "zone_text")
            {
                zoneText.alpha = 1;
                // Keeps x, places y at 1050 (halfway between 1100 and 1000) and sets z to 0. The
                // text then fades to 0 over 5 seconds after a 5-second delay.
                zoneText.transform.position = Vector3.Lerp(new Vector3(zoneText.transform.position.x, 1100), new Vector3(zoneText.transform.position.x, 1000), 0.5f);
                // The tween is tagged with the text's name so DOTween calls by that id can address
                // it.
                zoneText.DOFade(0, 5).SetId("zone_text").SetDelay(5);
            }
        }
    }

    public void EndGame()
    {
        foreach (RectTransform zoneMapDisplay in GameObject.Find("/Canvas/In-Game/MiniMapPanel").GetComponentsInChildren<RectTransform>())
        {
            if (zoneMapDisplay.gameObject.name == "MapRing")
            {
                // The minimap ring shrinks to nothing over 0.2 seconds.
                zoneMapDisplay.DOScale(0, 0.2f);
            }
        }


        if (MultiplayerManager.isOffline(MultiplayerManager.Instance.PhotonClient))
            GameManager.Instance.isTLCRoundOver = true;

        if (GameManager.Instance.role == Role.TLC)
        {
            RenderSettings.fog = false;

            // For the TLC role, EscapedTLC is incremented once for each player flagged on the
            // escape team.
            foreach (KeyValuePair<string, PlayerController> player in GameManager.Instance.players)
            {
                if (player.Value.isEscapeTLCTeam == true)
                    StatTrackingHandlers.Instance.IncrementValueInPlayerPrefs("EscapedTLC");
            }
        }

        // TLCRoundsPlayed counts only when the blue radius still equals initialZoneRadius minus
        // the shrink rate, the value the generation path sets first. With 400 and 100, a radius of
        // 300 counts and 280 returns early.
        if (GameManager.Instance.myConfig.blueRingRadius != (initialZoneRadius - GameManager.Instance.myConfig.zoneShrinkRate))
        {
            return;
        }

        StatTrackingHandlers.Instance.IncrementValueInPlayerPrefs("TLCRoundsPlayed");
    }

    public void ShowSafeZoneText()
    {
        foreach (TextMeshProUGUI zoneText in GameObject.Find("/Canvas/In-Game/GameUI").GetComponentsInChildren<TextMeshProUGUI>())
        {
            if (zoneText && zoneText.gameObject.name == "safe_zone_text")
            {
                zoneText.alpha = 1;

                // Restores full alpha, then fades over 5 seconds using timeUntilTextDisable as the
                // delay.
                zoneText.DOFade(0, 5).SetId("safe_zone_text").SetDelay(timeUntilTextDisable);
            }
        }
    }

    public void SetNewZone(Vector2 zonePosition, float zoneRadius, float timeSinceRingChange = 0f)
    {
        // Does nothing outside the TLC mode and the tutorial. It updates the current radius but
        // not the current centre.
        if (GameManager.Instance.isTLCGameMode || GameManager.Instance.isInTutorial)
        {
            currentZoneRadius = zoneRadius;

            targetZoneCenter = zonePosition;
            targetZoneRadius = zoneRadius;

            GameManager.Instance.redRingPosition = targetZoneCenter;
            GameManager.Instance.redRingSize = targetZoneRadius;

            this.timeSinceRingChange = timeSinceRingChange;
        }
    }

    private void FixedUpdate()
    {
        // Skipped while outside a Photon room, during cutscenes or with rings off; otherwise, in
        // TLC or the tutorial, the minimap icons refresh on each physics step.
        if (!PhotonNetwork.InRoom || GameManager.Instance.isInCutscene || GameManager.Instance.myConfig.applyRings == false)
            return;

        if (GameManager.Instance.isTLCGameMode || GameManager.Instance.isInTutorial)
        {

            miniMapHandler.DisplayMapIcons();
        }
    }
}
