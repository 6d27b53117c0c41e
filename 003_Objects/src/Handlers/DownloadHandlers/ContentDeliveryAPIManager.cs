using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

namespace Handlers.DownloadHandlers
{
    /// <summary>
    /// Downloads the game's content bundles from the content server (setting CONTENT_DELIVERY_URL,
    /// this machine by default), in batches.
    /// </summary>
    public class ContentDeliveryAPIManager
    {
        /// <summary>What went wrong with a batch (None when it downloaded).</summary>
        public enum EDownloadError
        {
            None,
            Network,
            Protocol
        }

        /// <summary>The outcome of a batch: its error, and the names of the files downloaded.</summary>
        public class DownloadResult
        {
            public EDownloadError errorType;
            public string message;
            public List<string> items = new List<string>();
        }

        /// <summary>A content bundle to download.</summary>
        public class BundleDownload : Download
        {
            public BundleDownload(string directory, string fileName, string url, int maxAttempts)
                : base(directory, fileName, url, null, maxAttempts) { }
        }

        public static ContentDeliveryAPIManager Instance { get; } = new ContentDeliveryAPIManager();

        /// <summary>The content server's address, ending with a slash.</summary>
        public static string BaseUrl
        {
            get
            {
                string url = Environment.GetEnvironmentVariable("CONTENT_DELIVERY_URL");
                if (string.IsNullOrEmpty(url)) url = "http://localhost/content/";
                return url.EndsWith("/") ? url : url + "/";
            }
        }

        /// <summary>Splits the files into batches of at most MAX_DOWNLOADS_PER_BATCH.</summary>
        public List<Batch> DetermineBatches(List<string> names)
        {
            var batches = new List<Batch>();
            for (int start = 0; start < names.Count; start += DownloadHandler.MAX_DOWNLOADS_PER_BATCH)
            {
                var downloads = new List<Download>();
                for (int i = start; i < Math.Min(names.Count, start + DownloadHandler.MAX_DOWNLOADS_PER_BATCH); i++)
                    downloads.Add(new BundleDownload(UnityEngine.Application.persistentDataPath, names[i], BaseUrl + names[i], 1));
                batches.Add(new Batch { downloads = downloads });
            }
            return batches;
        }

        /// <summary>
        /// Downloads the batch's files one after the other, reporting the percentage done; the
        /// result comes once all are down, or at the first failure.
        /// </summary>
        public IEnumerator DownloadBundles(Batch batch, Action<int> onProgress, Action<DownloadResult> onDone)
        {
            var result = new DownloadResult();
            var downloads = batch.downloads ?? new List<Download>();
            for (int i = 0; i < downloads.Count; i++)
            {
                var details = downloads[i].downloadDetails;
                using var request = UnityWebRequest.Get(details.url);
                yield return request.SendWebRequest();
                if (request.result != UnityWebRequest.Result.Success)
                {
                    result.errorType = request.result == UnityWebRequest.Result.ProtocolError ? EDownloadError.Protocol : EDownloadError.Network;
                    result.message = $"{details.fileName}: {request.error}";
                    onDone?.Invoke(result);
                    yield break;
                }
                downloads[i].data = request.downloadHandler.data;
                downloads[i].downloaded = true;
                result.items.Add(details.fileName);
                onProgress?.Invoke((i + 1) * 100 / downloads.Count);
            }
            onDone?.Invoke(result);
        }
    }
}
