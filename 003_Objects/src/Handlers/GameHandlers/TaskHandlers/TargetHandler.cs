/*
 * Places and styles a minimap marker Image that leads the local player toward a target. When
 * useStaticPosition is false, Update follows targetingObject or, for a task without one, looks up
 * the task's location in per-map data that Start loads, then rebuilds travel points. When it is
 * true, Update rebuilds the points from the player's position and steps the marker along them,
 * fading its alpha by distance. RecalculateTravelPoints makes the list either from a NavMesh path
 * or from the nearest room waypoints. Start must run before Update, because Update reads
 * mapTaskTargetData.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Handlers.GameHandlers.PlayerHandlers;
using System.Collections.Generic;
using MelvoNo;
using Objects.UI;

namespace Handlers.GameHandlers.TaskHandlers
{
    public class TargetHandler : MonoBehaviour
    {
        /// <summary>
        /// The type picks the branch in Update: without targetingObject, only Task and Kill get a
        /// position; with one, Body has its own case and all the other types share the default
        /// case. Player and Thrall always take the NavMesh route in RecalculateTravelPoints.
        /// </summary>
        public enum TargetingType
        {
            None,
            Task,
            Sabotage,
            Body,
            Player,
            Kill,
            Stalk,
            Thrall,
        }


        /// <summary>
        /// True selects the travel-point branch of Update. The Headquarter and Kill paths set it to
        /// true, and TaskObjectHandler.GetProximityPosition sets it to false.
        /// </summary>
        public bool useStaticPosition;
        public Vector3 targetingPosition;

        /// <summary>
        /// Vector2.zero counts as not looked up yet, so Update asks mapTaskTargetData for the
        /// location only while this stays zero.
        /// </summary>
        public Vector2 targetLocation;
        public EMapDimension targetingDimension;
        public Transform targetingObject;
        public PlayableEntity targetPlayer;
        public TargetingType targetingType;
        public TaskPrefabHandler targetingTask;


        [SerializeField] private Image thisImage;
        [SerializeField] private Sprite whiteArrowSprite;
        [SerializeField] private bool smoothLine;
        [SerializeField] private bool drawLine;

        /// <summary>
        /// The per-frame step is 16 × arrowSpeed × unscaled delta time; at 2 and 60 fps that is
        /// about 0.53. The same step also sets how fast alpha fades.
        /// </summary>
        [SerializeField] private float arrowSpeed = 2f;

        [SerializeField] private TaskTargetData taskTargetData;
        private TaskTargetData.MapTaskTargetData mapTaskTargetData;


        /// <summary>
        /// World distance used to hide the marker for a nearby player target.
        /// </summary>
        private float closeToTaskDelta = 4f;

        private float arrowFlashingDelta = 0.75f;

        private List<Vector2> travelPoints = new List<Vector2>();
        /// <summary>
        /// Index of the travel point the marker has reached. The marker moves toward the next
        /// point, and the index goes up once the marker is within 2 units of the player.
        /// </summary>
        private int travelPointIndex;
        private bool HasTravelPoints() => travelPoints.Count > 0;

        void Start()
        {
            // Update dereferences mapTaskTargetData on several paths, so this load and the lookup
            // by current map name must succeed first.
            taskTargetData = Resources.Load<TaskTargetData>("TaskData/TaskData-2023");

            mapTaskTargetData = taskTargetData.GetMapTaskTargetData(SceneLoaderHandler.currentMapName);
        }

        // Update is called once per frame
        void Update()
        {
            // temp is a copy of the colour: a change reaches the image only when it is assigned
            // back, and paths that return early leave the colour as it was.
            Color temp = thisImage.color;
            Vector3 tempTransformPosition = transform.position;

            // Fetching target object position
            if (!useStaticPosition)
            {
                temp.a = 1;

                if (targetingObject == null)
                {
                    if (targetingType == TargetingType.Task)
                    {
                        // In the Headquarter scene the marker switches to static mode and returns;
                        // the travel-point branch takes over from the next frame.
                        if (SceneLoaderHandler.currentScene == Scenes.Headquarter)
                        {
                            useStaticPosition = true;
                            return;
                        }

                        // targetLocation is a Vector2 struct, so an unset location is Vector2.zero;
                        // the lookup runs only when no location is stored.
                        if (targetLocation == Vector2.zero)
                        {
                            // The lookup also sets targetingDimension through the out parameter,
                            // and RecalculateTravelPoints compares that with the player's
                            // dimension.
                            targetLocation =
                                mapTaskTargetData.GetTargetTaskLocation(targetingTask, targetLocation,
                                    Scenes.currentMap,
                                    out targetingDimension);
                        }


                        if (gameObject.activeInHierarchy)
                        {
                            // Runs every frame while this branch holds. It resets travelPointIndex
                            // to 0 and throws a UnityException if no points result.
                            RecalculateTravelPoints();
                        }
                    }
                    else if (targetingType == TargetingType.Kill)
                    {
                        // Kill switches to static mode at once, so this placement runs a single
                        // time; afterwards the travel-point branch moves the marker.
                        useStaticPosition = true;
                        GameUIHandler thisGameUIHandler = Locator.GameUIHandler(gameObject);
                        // Uses the x and z of targetingPosition when the minimap shows the
                        // player's own dimension, and otherwise the value from
                        // GetCounterpartMinimapDimension.
                        Vector2 temporaryPosition = thisGameUIHandler.GetCurrentMinimapDimension() ==
                                                    PlayableEntity.Instance.CurrentMapDimension
                                ? new Vector2(targetingPosition.x, targetingPosition.z)
                                : thisGameUIHandler.GetCounterpartMinimapDimension();

                        transform.position = thisGameUIHandler.MinimapPositionCalculator(targetingPosition,
                            thisGameUIHandler.mapDimensions[
                                thisGameUIHandler.GetCurrentMinimapDimension()].mapReferenceTransform.position
                            , temporaryPosition, 1.0f);
                        return;
                    }
                    else
                    {   //Ghost
                        return;
                    }
                }
                else
                {
                    GameUIHandler thisGameUIHandler = Locator.GameUIHandler(gameObject);
                    switch (targetingType)
                    {
                        case TargetingType.Body:
                            // World x and z become minimap x and y: world (10, 1, -4) gives (10,
                            // -4, 0).
                            tempTransformPosition = new Vector3(targetingObject.position.x, targetingObject.position.z, 0);
                            transform.position = thisGameUIHandler.MinimapPositionCalculator(
                                tempTransformPosition,
                                thisGameUIHandler.mapDimensions[thisGameUIHandler.GetCurrentMinimapDimension()]
                                    .mapReferenceTransform.position, new Vector2(targetingObject.position.x, targetingObject.position.z), 1.0f);
                            break;
                        default:
                            // Every targeting type except Body is read as SearchAndRescueGameMode
                            // here; any other active game mode counts as no thrall found.
                            SearchAndRescueGameMode SAR = GameModeHandler.currentGameMode as SearchAndRescueGameMode;
                            if (SAR != null && SAR.localThrallFound)
                            {
                                tempTransformPosition =
                                    new Vector3(targetingObject.position.x, targetingObject.position.z, 0);
                                transform.position = thisGameUIHandler.MinimapPositionCalculator(
                                    tempTransformPosition,
                                    thisGameUIHandler.mapDimensions[thisGameUIHandler.GetCurrentMinimapDimension()]
                                        .mapReferenceTransform.position, new Vector2(targetingObject.position.x, targetingObject.position.z), 1.0f);
                            }
                            else
                            {
                                temp.a = 0;
                            }

                            break;
                    }

                    // Picks one of three styles: smoothLine gives a white sprite 8 wide with
                    // cycling hue; drawLine gives a line with a fixed or cycling colour; otherwise
                    // a 13 by 13 arrow in arrowColor.
                    if (smoothLine)
                    {
                        thisImage.sprite = whiteArrowSprite;
                        thisImage.preserveAspect = false;
                        thisImage.rectTransform.sizeDelta = new Vector2(8, mapTaskTargetData.arrowSize);

                        // The hue cycles over lineCycleTime seconds: with a cycle of 4 at
                        // Time.time 9, hue = (9 % 4) / 4 = 0.25.
                        Color color = Color.HSVToRGB(
                            ((Time.time % mapTaskTargetData.lineCycleTime) / mapTaskTargetData.lineCycleTime),
                            0.7f, 0.8f);
                        color.a = mapTaskTargetData.lineOpacity;
                        thisImage.color = color;
                    }
                    else
                    {
                        if (drawLine)
                        {
                            thisImage.preserveAspect = false;
                            thisImage.rectTransform.sizeDelta = new Vector2(8, mapTaskTargetData.lineSize);

                            Color color = mapTaskTargetData.isLineDynamic
                                ? Color.HSVToRGB(
                                    ((Time.time % mapTaskTargetData.lineCycleTime) / mapTaskTargetData.lineCycleTime),
                                    0.7f, 0.8f)
                                : mapTaskTargetData.color;
                            color.a = mapTaskTargetData.lineOpacity;
                            thisImage.color = color;
                        }
                        else
                        {
                            thisImage.rectTransform.sizeDelta = new Vector2(13, 13);

                            thisImage.preserveAspect = false;
                            thisImage.color = mapTaskTargetData.arrowColor;

                            thisImage.sprite = gameObject.GetComponent<Image>().sprite;
                        }

                        //Handle opacity flashing
                        if (thisImage.color.a <= 1f && arrowFlashingDelta == 0.75f)
                        {
                            arrowFlashingDelta = 0.75f;
                        }
                        else if (thisImage.color.a > 1f)
                        {
                            arrowFlashingDelta = -0.75f;
                        }
                        else
                        {
                            arrowFlashingDelta = 0.75f;
                        }
                    }

                    if (targetPlayer != null)
                    {
                        // For a player target, the alpha is 0 within closeToTaskDelta and 255
                        // beyond it, replacing the alpha set by the style code above.
                        temp = thisImage.color;
                        temp.a = ((targetPlayer.transform.position - PlayableEntity.Instance.transform.position).magnitude <= closeToTaskDelta) ? 0 : 255;
                        thisImage.color = temp;
                    }
                }
            }

            else
            {
                // The path is rebuilt from the player's current position every frame, which also
                // puts travelPointIndex back to 0 before this frame's step.
                RecalculateTravelPoints();

                if (targetPlayer != null && targetLocation == null && (Math.Abs(PlayableEntity.Instance.transform.position.magnitude - targetLocation.magnitude) <=
                        closeToTaskDelta))
                {
                    thisImage.sprite = gameObject.GetComponent<Image>().sprite;
                    thisImage.preserveAspect = true;
                    thisImage.color = (Color.white);
                }

                else
                {
                    // Fetching travelled position
                    ChangeTargetDimension(PlayableEntity.Instance.CurrentMapDimension);
                    // This is the last index. With fewer than two points the method returns and
                    // the marker stays where it is.
                    int totaltravelPoints = travelPoints.Count - 1;

                    if (totaltravelPoints < 1)
                    {
                        return;
                    }
                    
                    float step = 16 * arrowSpeed * Time.unscaledDeltaTime;

                    // From the second-to-last index on, the marker moves toward the current point,
                    // so index + 1 is never read out of range. With 3 points (last index 2), index
                    // 0 moves toward point 1, and index 1 moves toward point 1.
                    if (travelPointIndex >= totaltravelPoints - 1)
                    {
                        transform.position = transform.position.MoveToTarget(travelPoints[travelPointIndex], step);
                    }

                    else if (targetPlayer != null)
                    {
                        float distanceToWaypoint = (targetPlayer.transform.position - PlayableEntity.Instance.transform.position).magnitude;

                        temp = thisImage.color;
                        // Fades in by one step per frame while the target player is beyond
                        // playerArrowMaxVisibilityDistance, and fades out when nearer, kept
                        // between 0 and 1.
                        temp.a = (distanceToWaypoint > mapTaskTargetData.playerArrowMaxVisibilityDistance) ? Mathf.Clamp(temp.a + step, 0f, 1f) : Mathf.Clamp(temp.a - step, 0f, 1f);
                        thisImage.color = temp;

                        transform.position = transform.position.MoveToTarget(travelPoints[travelPointIndex + 1], step);

                        // Beyond 6 units the method returns before the index check, so
                        // travelPointIndex only goes up when the target player is near.
                        if (distanceToWaypoint > 6.0f)
                            return;
                    }

                    else
                    {
                        // The player's world x and z become minimap x and y before the distance is
                        // compared with arrowMaxVisibilityDistance.
                        if ((transform.position - new Vector3(PlayableEntity.Instance.transform.position.x, PlayableEntity.Instance.transform.position.z, 0)).magnitude >
                            mapTaskTargetData.arrowMaxVisibilityDistance)
                        {
                            temp.a = Mathf.Clamp(temp.a + step, 0f, 255f);
                        }

                        else
                        {
                            temp.a = Mathf.Clamp(temp.a - step, 0f, 255f);
                        }

                        thisImage.color = temp;
                        transform.position = transform.position.MoveToTarget(travelPoints[travelPointIndex + 1], step);
                    }

                    // Compares the marker with the player's full world position, not the mapped
                    // minimap position used above.
                    if (Vector3.Distance(transform.position, PlayableEntity.Instance.transform.position) <
                        2.0f)
                    {
                        travelPointIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the travel-point list from the player to the target. The boundary radius is
        /// |offset.y| + radius of the current dimension's CircleCollider2D: offset.y -3 and radius
        /// 10 give 13.
        /// </summary>
        private void RecalculateTravelPoints()
        {
            Vector2 targetPosition = Vector2.zero;
            if (targetingObject == null)
            {
                targetPosition = targetLocation;
            }

            else
            {
                // Converting the Vector3 keeps x and y and drops z.
                targetPosition = targetingObject.position;
            }
            
            var mapCollider =
                Locator.GameUIHandler(gameObject).mapDimensions[PlayableEntity.Instance.CurrentMapDimension].gameObject
                    .GetComponent<CircleCollider2D>();
            var boundaryRadius = Mathf.Abs(mapCollider.offset.y) + mapCollider.radius;

            var localPlayerLocation = PlayableEntity.Instance.transform.position;

            var roomDimensions = MapRoom.Find(PlayableEntity.Instance.CurrentMapDimension);
            // If MapRoom.Find returns null, both nearest waypoints are Vector2.zero.
            var nearestFromNPCToPlayer =
                roomDimensions == null
                    ? Vector2.zero
                    : roomDimensions.GetNearestWaypoint(localPlayerLocation,
                        PlayableEntity.Instance.CurrentMapDimension);
            var nearestFromNPCToTarget =
                roomDimensions == null ? Vector2.zero : roomDimensions.GetNearestWaypoint(targetPosition, PlayableEntity.Instance.CurrentMapDimension);


            // The radius test reads targetLocation even when a targetingObject supplies the
            // position. Each NavMesh coordinate's normal gives a point from its x and z.
            if (targetLocation.magnitude > boundaryRadius || targetingType == TargetingType.Player || targetingType == TargetingType.Thrall)
            {
                travelPoints = PlayableEntity.Instance.CurrentMapDimension == EMapDimension.Normal
                    ? new List<Vector2>(new NavMeshPath().Calculate(localPlayerLocation, targetPosition)
                        .CloneCoords()
                        .ConvertAll((p) => new Vector2(p.normal.x, p.normal.z)))
                    : new List<Vector2>(new NavMeshPath()
                        .Calculate(localPlayerLocation, targetPosition).CloneCoords().ConvertAll((p) =>
                            new Vector2(p.normal.x, p.normal.z)));
            }
            else
            {
                // Across dimensions the route runs player's nearest waypoint, target's nearest
                // waypoint, then the target; in the same dimension it is a straight
                // player-to-target pair.
                travelPoints = PlayableEntity.Instance.CurrentMapDimension != targetingDimension
                    ? new List<Vector2> { nearestFromNPCToPlayer, nearestFromNPCToTarget, targetPosition }
                    : new List<Vector2> { localPlayerLocation, targetPosition };
            }

            // Renewing travelled points
            if (!HasTravelPoints())
            {
                // The exception leaves the calling Update for that frame, and the marker does not
                // move.
                throw new UnityException("No NavMesh paths was found");
            }
            else
            {
                travelPointIndex = HasTravelPoints() ? 0 : -1;
            }
        }

        public void ChangeTargetDimension(EMapDimension newDimension)
        {
        }

        public void ChangeTargetDimension(EMapDimension newDimension, string teleporterID, bool isLocal)
        {
        }
    }
}
