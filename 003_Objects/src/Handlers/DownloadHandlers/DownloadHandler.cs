/*
 * Downloads lists of named bundles in batches through the content delivery manager and shows
 * progress on a bar with a moving fill and a percentage. InitializeDownloadData is the entry
 * point: it totals the file count over all packages, shows the download canvas, runs
 * C_StartDownloads and hides the canvas again. The counters shared between the download coroutine
 * and Update move the fill each frame. Any failure opens an error popup whose button reloads the
 * first scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Handlers.GameHandlers.PlayerHandlers;

namespace Handlers.DownloadHandlers
{
    // ReSharper disable once ArrangeTypeModifiers
    // ReSharper disable once InconsistentNaming
    public class DownloadHandler : Singleton<DownloadHandler>
    {
        public const int MAX_DOWNLOADS_PER_BATCH = 20;
    
        [Header("UI")]
        [SerializeField] private GameObject downloadBar;
        [SerializeField] private TMP_Text downloadTitle;
        [SerializeField] private TMP_Text downloadPercentage;
        [SerializeField] private Transform downloadFill;
        [SerializeField] private GameObject loadingText;

        /// <summary>
        /// Ends of the fill's horizontal track, set in Awake: x runs from 60 to 260 at a fixed y of
        /// -25.
        /// </summary>
        private Vector3 startPos;
        private Vector3 endPos;
    
        private List<DownloadPackage> downloadPackages;
    
        private bool isDownloadingAssets;
        /// <summary>
        /// Total file names across every package of the current run, used as the denominator for
        /// both the fill and the percentage.
        /// </summary>
        private int maxDownloads;
        /// <summary>
        /// Completed files so far; it is reset only at the start and end of a run, so it keeps
        /// counting across packages.
        /// </summary>
        private int currentDownload;
        private int downloadBatchIndex;
        private bool throwError;

        private Action callback;

        protected override void Awake()
        {
            base.Awake();

            startPos = new Vector3(60f, -25f, 0f);
            endPos = new Vector3(260f, -25f, 0f);
        }
    
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    
        // lerp fill during download bewtween start pos and end pos
        private void Update()
        {
            // Nothing moves before the first file completes, which also keeps the fill parked at
            // the start.
            if (UIHandler.Instance.IsViewingECHO || !isDownloadingAssets || currentDownload == 0)
                return;
            
            // Fill position is a linear interpolation across the 200-unit track, e.g. index 2 of 4
            // items gives 0.5, placing the fill at x = 60 + 0.5 * 200 = 160.
            float transition = (float)downloadBatchIndex / maxDownloads;
            float downloadFilePosition = (transition * (endPos.x - startPos.x)) + startPos.x;
            downloadFill.localPosition = new Vector3(downloadFilePosition, endPos.y, endPos.z);
            // Percentage is computed in float before rounding, e.g. 3 completed over 4 items
            // gives 75%.
            downloadPercentage.text = Math.Round((100 * currentDownload / (float)maxDownloads)) + "%";
        }

        public IEnumerator InitializeDownloadData(List<DownloadPackage> packages)
        {
            isDownloadingAssets = true;
            // Cleared first so a package callback from an earlier run is not kept.
            callback = null;
            
            if (packages == null || packages.Count <= 0)
            {
                isDownloadingAssets = false;
                ShowError("InitializeDownloadData failed - no packages to download");
                yield break;
            }

            // Two packages with 3 and 5 names give maxDownloads = 8, and the bar then counts to 8
            // over both.
            maxDownloads = 0;
            foreach (DownloadPackage package in packages)
            {
                maxDownloads += package.downloadNames.Count;
            }
            downloadPackages = packages;

            VisibilityEvent visibilityEvent = ECHO.Instance.GetCanvasVisibilityEvent( ECHOUI.Download );
            visibilityEvent.Toggle(true);
            // The downloads begin only after the canvas has finished becoming visible.
            yield return new WaitForCompletion( visibilityEvent );
            
            yield return StartCoroutine(C_StartDownloads());
            // Waiting a frame lets the last progress update show before the canvas is hidden.
            yield return new WaitForEndOfFrame();
            visibilityEvent.Toggle(false);
            yield return new WaitForCompletion( visibilityEvent );
        }

        private void StopDownloads()
        {
            isDownloadingAssets = false;
            // This ends every coroutine started on this component, not only the download loop.
            StopAllCoroutines();
            ResetDownloadData(true);
        }
    
        private IEnumerator C_StartDownloads()
        {
            SetDownloadBarActive(false);
            // Counters are reset once here, not per package, so index and count run across the
            // whole run.
            ResetDownloadData( true );
            
            foreach ( var package in downloadPackages )
            {
                List< Batch > batches = ContentDeliveryAPIManager.Instance.DetermineBatches( package.downloadNames );

                foreach ( var batch in batches )
                {
                    SetDownloadInfo( $"Downloading {downloadBatchIndex} / {maxDownloads} BATCHED FILES", 0, 1 );
                    SetDownloadBarActive( true );

                    // Set only by the error branch below; it stays empty while batches succeed.
                    string errorText = default;
                    yield return ContentDeliveryAPIManager.Instance.DownloadBundles( batch,
                        progressPercentage => SetDownloadInfo( $"downloading... {downloadBatchIndex} / {maxDownloads}", 
                            progressPercentage, 100 ), 
                        downloadError =>
                        {
                            // A non-default error type marks the whole batch as failed, and its
                            // items are not counted.
                            if ( downloadError.errorType != default )
                            {
                                errorText = downloadError.errorType + "\n" + downloadError.message;
                                ShowError( errorText );
                                return;
                            }

                            // Each item of a successful batch advances both counters by one, so
                            // they always move together.
                            foreach ( var en in downloadError.items )
                            {
                                currentDownload++;
                                downloadBatchIndex++;
                            }
                        } );
                    // Goes on only without an error; a failed batch stays here under the reset popup.
                    yield return new WaitUntil( () => string.IsNullOrWhiteSpace( errorText ) == true);
                }

                // A package's callback runs only after all of its batches have succeeded.
                callback = package.callback;
                callback?.Invoke();
            }

            ResetDownloadData(true);
            isDownloadingAssets = false;
        }

        private void SetDownloadInfo(string title, int current, int max)
        {
            // At batch start the call passes 0 of 1, which shows the bar; a progress report of 100
            // of 100 switches to the loading text and hides the title.
            bool isDownloading = current < max;
            if(isDownloading)
            {
                SetDownloadBarActive(true);
                SetLoadingTextActive(false);
            }
            else
            {
                SetDownloadBarActive(false);
                SetLoadingTextActive(true);
            }

            downloadTitle.text = title;
            downloadTitle.gameObject.SetActive(isDownloading);
            // The percentage is computed in float before rounding, e.g. a progress of 45 out of
            // 100 shows 45%.
            downloadPercentage.text = Math.Round((100 * current / (float)max)) + "%";
            if (downloadFill != null)
            {
                Vector3 fillPos = downloadFill.localPosition;
                // This puts the fill back at the left end; Update moves it again on later frames
                // from the counters.
                fillPos.x = startPos.x;
                downloadFill.localPosition = fillPos;
            }
        }

        private void SetDownloadBarActive(bool active) => downloadBar.SetActive(active);
        private void SetLoadingTextActive(bool active) => loadingText.SetActive(active);

        private void ResetDownloadData(bool newPackage)
        {
            currentDownload = 0;
            downloadBatchIndex = 0;

            // Only a call with false clears throwError; calls with true leave it as it is.
            if (newPackage == false)
                throwError = false;

            if (downloadFill != null)
            {
                Vector3 fillPos = downloadFill.localPosition;
                fillPos.x = startPos.x;
                downloadFill.localPosition = fillPos;
            }
            SetDownloadBarActive(false);
            SetLoadingTextActive(false);
        }

        private void ShowError(string error)
        {
            // close OTA Panel
            LandingUIManager.Instance.OnCancelOTADownloadPressed();

            VisibilityEvent toggleErrorEvent = ECHO.Instance.GetCanvasVisibilityEvent(ECHOUI.Popup);
            // The RESET button reloads the scene at build index 0, which restarts the app from its
            // first scene.
            toggleErrorEvent.ShowPanel("ECHO COMMUNICATION ERROR", "Here's what we know: " + "\n\n" + error, true, "RESET", () => SceneManager.LoadScene(0));
        }
    }
}
