/*
 * Keeps the explore-mode play button in step with the chosen map, showing whether it is playable,
 * locked, broken or downloading, and starts a download when one is due. OnEnable subscribes to the
 * map scroller, whose change events re-run the check for the scrolled map. Start runs a check once
 * for the initially selected map. Clicking play asks DOTSNETDirector to explore the selected map
 * index and puts the button into a waiting state. In the editor while offline, the scroller is
 * switched off and a prototype map is offered instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExploreButtonHandler : MonoBehaviour
{
    [Header("Map Selection Handlers")]
    public MapSelectionHandler exploreMapSelect;
    public MapSelectionScrollHandler exploreMapScroll;

    [Header("Play Button")]
    public bool isOffline = false;
    public MainUIButtonHandler playButton;

    private void OnEnable()
    {
        // Only the editor takes this offline shortcut; a build always subscribes to scroll
        // changes.
        if (OfflineHandler.isOffline && Application.isEditor)
        {
            exploreMapSelect.UpdateText("Prototype");
            exploreMapScroll.enabled = false;
            playButton.buttonInteractable = true;
        }
        else
        {
            isOffline = false;
            playButton.ChangeButtonType(MainUIButtonType.INTERACTABLE);
            exploreMapScroll.enabled = true;
            exploreMapScroll.MapChangeHandler += OnMapScrollHandler;
        }
    }

    private void OnDisable()
    {
        // Unsubscribes only when isOffline is false, the same condition under which OnEnable's
        // subscribing branch runs.
        if (!isOffline)
            exploreMapScroll.MapChangeHandler -= OnMapScrollHandler;
    }

    private void Start()
    {
        // Without a director, nothing is set up and the button keeps its current state.
        if (DOTSNETDirector.Instance != null)
        {
            // Aligns the scroller with the selected map before any scroll event arrives.
            exploreMapScroll.mapIndex = exploreMapSelect.mapIndex;
            playButton.externalOnClick = ExploreMap;
            // When not offlined, only the lock state decides the button and no download is
            // checked. The download path below runs only when offlined and the map is not local.
            if (!OfflineHandler.IsOfflined)
            {
                // First check if the chosen map is unlocked.
                var availableMaps = exploreMapSelect.AvailableMaps;
                // An index outside AvailableMaps or a null entry counts as playable; a non-null
                // entry locks the map.
                if (exploreMapSelect.mapIndex >= availableMaps.Count || exploreMapSelect.mapIndex < 0 ||
                    availableMaps[exploreMapSelect.mapIndex] == null)
                {
                    playButton.buttonInteractable = true;
                }
                else
                {
                    playButton.buttonInteractable = false; // "Map Locked";
                    playButton.CannotPlayText = "Map Locked";

                    // The same -1 progress is sent in each locked, broken and offline case.
                    playButton.SetDownloadProgress(-1f);
                }
                return;
            }

            if (exploreMapSelect.IsLocalMap)
            {
                playButton.buttonInteractable = true;
                return;
            }

            // Download state is looked up by the map's persistent ID and version.
            var mapDownloadHandler = MapDownloadHandler.Create(exploreMapSelect.persistentID, exploreMapSelect.mapVersion);

            // A handler that is not dirty means the map is ready, so the button is enabled
            // straight away.
            if (mapDownloadHandler.IsDirty)
            {
                if (mapDownloadHandler.IsBroken)
                {
                    playButton.buttonInteractable = false; //"Map Broken";
                    playButton.CannotPlayText = "Map Broken";
                    playButton.SetDownloadProgress(-1f);
                }
                else
                {
                    // Progress and completion are forwarded to the button only when a download or
                    // version update is due, and the external click action is cleared.
                    if (!mapDownloadHandler.IsDownloaded || mapDownloadHandler.VersionMismatch)
                    {
                        mapDownloadHandler.progressUpdateDelegate += playButton.SetDownloadProgress;
                        mapDownloadHandler.downloadCompleteDelegate += playButton.DownloadComplete;
                        playButton.externalOnClick = null;
                    }
                    playButton.buttonInteractable = false; // "Downloading Map...";
                    playButton.CannotPlayText = "Downloading Map...";

                    // The download runs as a coroutine on this component, using the selected map's
                    // remote path.
                    StartCoroutine(mapDownloadHandler.Download(exploreMapSelect.remoteMapPath, exploreMapSelect.persistentID, exploreMapSelect.mapVersion));
                }
            }
            else
                playButton.buttonInteractable = true;
        }
    }

    public void ExploreMap()
    {
        DOTSNETDirector.Instance.ExploreMap(exploreMapSelect.mapIndex);
        // Once the request is made, the button is disabled with a queue message.
        playButton.buttonInteractable = false;
        playButton.CannotPlayText = "Waiting in Queue...";
    }

    private void OnMapScrollHandler(bool isScrolling)
    {
        if (OfflineHandler.isOffline)
        {
            playButton.ChangeButtonType(MainUIButtonType.INTERACTABLE);
            playButton.buttonInteractable = true;
            playButton.SetDownloadProgress(-1f);
            return;
        }

        if (DOTSNETDirector.Instance == null)
            return;

        // Only a finished scroll commits the scroller's index as the selection; during scrolling,
        // the scroller's index is checked without changing the selection.
        if (!isScrolling)
            exploreMapSelect.mapIndex = exploreMapScroll.mapIndex;

        playButton.buttonInteractable = true;

        // Reads the persistent ID of the same map whose lock state is checked next.
        string persistentID = exploreMapScroll.AllMaps[isScrolling ? exploreMapScroll.mapIndex : exploreMapSelect.mapIndex].persistentID;

        // Check first if we have the map downloaded.
        var mapsLocked = exploreMapSelect.AvailableMaps;
        // A non-null entry marks the map as locked; an index outside the list counts as playable.
        int lockIndex = isScrolling ? exploreMapScroll.mapIndex : exploreMapSelect.mapIndex;
        if (lockIndex >= 0 && lockIndex < mapsLocked.Count && mapsLocked[lockIndex] != null)
        {
            playButton.buttonInteractable = false; // "Map Locked";
            playButton.CannotPlayText = "Map Locked";

            playButton.SetDownloadProgress(-1f);
            return;
        }

        var mapDownloadHandler = MapDownloadHandler.Create(persistentID, exploreMapSelect.mapVersion);

        if (mapDownloadHandler.IsDirty)
        {
            if (mapDownloadHandler.IsBroken)
            {
                playButton.buttonInteractable = false; // "Map Broken";
                playButton.CannotPlayText = "Map Broken";

                playButton.SetDownloadProgress(-1f);
            }
            else
            {
                // Unlike Start, this path leaves the external click action in place when a
                // download begins.
                if (!mapDownloadHandler.IsDownloaded || mapDownloadHandler.VersionMismatch)
                {
                    mapDownloadHandler.progressUpdateDelegate += playButton.SetDownloadProgress;
                    mapDownloadHandler.downloadCompleteDelegate += playButton.DownloadComplete;
                }

                playButton.buttonInteractable = false; // "Downloading Map...";
                playButton.CannotPlayText = "Downloading Map...";

                StartCoroutine(mapDownloadHandler.Download(exploreMapSelect.remoteMapPath, persistentID, exploreMapSelect.mapVersion));
            }
        }
        else
            playButton.buttonInteractable = true;
    }
}
