/*
 * Syncs the local bundles with a source folder or web server inside a coroutine. The source
 * manifest is fetched and compared with the saved local one. Each changed bundle is then fetched
 * and written in turn, and the source manifest is written last. Fetch passes its bytes back
 * through a one-slot array. A missing manifest or bundle reports false through the finish callback
 * and stops the update.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace TORVILOR
{
    /// <summary>
    /// Predownload gives the count and total size of the bundles about to be fetched, Download
    /// reports each bundle written with a count that starts at 1, and UpdateFinish reports the
    /// overall result.
    /// </summary>
    public delegate void EventAssetsBundlePredownload(int bundleCount, long totalSize);
    public delegate void EventAssetsBundleDownload(string bundlePath, int finishedCount, int bundleCount);
    public delegate void EventAssetsBundleDownloadProgress(string bundlePath, float progress);
    public delegate void EventAssetsBundleUpdateFinish(bool success);

    /// <summary>
    /// Brings the bundles under AssetsBundlePathSetting.AssetsBundleRootPath up to a source: the
    /// AssetsBundle folder of streaming assets, or of the web service at an address. The source's
    /// manifest is compared with the local one by hash; only the bundles that differ are copied,
    /// and the new manifest is saved once all of them are written.
    /// </summary>
    public class AssetsBundleUpdater : MonoBehaviour
    {
        public const string ManifestName = "AssetsBundleManifest.json";
        /// <summary>
        /// One client is shared by every download, since HttpClient is meant to be reused rather
        /// than created for each request.
        /// </summary>
        private static readonly HttpClient sHttpClient = new HttpClient();

        public void UpdateBundleFromStreamingAssets(EventAssetsBundleDownload processCallback, EventAssetsBundlePredownload predownloadCallback, EventAssetsBundleUpdateFinish onFinishCallback)
        {
            StartCoroutine(UpdateBundles(Application.streamingAssetsPath + "/AssetsBundle", false, processCallback, predownloadCallback, onFinishCallback, null));
        }

        public void UpdateBundleFromWebService(string ipAddress, EventAssetsBundleDownload processCallback, EventAssetsBundlePredownload predownloadCallback, EventAssetsBundleUpdateFinish onFinishCallback, EventAssetsBundleDownloadProgress onDownloadProgressCallback)
        {
            StartCoroutine(UpdateBundles("http://" + ipAddress + "/AssetsBundle", false, processCallback, predownloadCallback, onFinishCallback, onDownloadProgressCallback));
        }

        public void ForceReplaceBundleFromStreamingAssets()
        {
            // replaceAll treats every listed bundle as changed, and no callbacks are passed, so
            // this runs silently.
            StartCoroutine(UpdateBundles(Application.streamingAssetsPath + "/AssetsBundle", true, null, null, null, null));
        }

        private IEnumerator UpdateBundles(string sourcePath, bool replaceAll, EventAssetsBundleDownload processCallback, EventAssetsBundlePredownload predownloadCallback, EventAssetsBundleUpdateFinish onFinishCallback, EventAssetsBundleDownloadProgress onDownloadProgressCallback)
        {
            // One-slot array so the nested Fetch coroutine can hand its bytes back, because an
            // iterator cannot take out or ref parameters.
            byte[][] result = new byte[1][];
            yield return Fetch(sourcePath + "/" + ManifestName, null, null, result);
            AssetsBundleManifest source = new AssetsBundleManifest();
            AssetsBundleManifest local = new AssetsBundleManifest();
            string localPath = AssetsBundlePathSetting.AssetsBundleRootPath + "/" + ManifestName;
            try
            {
                // A failed fetch leaves result[0] null, so GetString throws and control goes to
                // the catch below. Without a local file, local stays newly constructed.
                source.Serialize(System.Text.Encoding.UTF8.GetString(result[0]));
                if (File.Exists(localPath))
                {
                    local.Serialize(File.ReadAllText(localPath));
                }
            }
            catch (System.Exception e)
            {
                // No source manifest, or one that does not parse: nothing is touched.
                Debug.LogWarning("AssetsBundleUpdater: no manifest from " + sourcePath + ": " + e.Message);
                if (onFinishCallback != null) onFinishCallback(false);
                yield break;
            }

            List<string> changed = new List<string>();
            long totalSize = 0;
            foreach (var item in source.ResHashValues)
            {
                AssetsBundleManifest.BundleInfo info;
                // A bundle counts as changed when the update is forced, when it is absent locally,
                // or when its hash differs. Bundles found only in the local manifest are left on
                // disk.
                if (replaceAll || !local.ResHashValues.TryGetValue(item.Key, out info) || info.hash != item.Value.hash)
                {
                    changed.Add(item.Key);
                    totalSize += item.Value.size;
                }
            }
            if (predownloadCallback != null) predownloadCallback(changed.Count, totalSize);

            AssetsBundlePathSetting.EnsureAllPath();
            for (int i = 0; i < changed.Count; i++)
            {
                // Cleared on each pass, because a failed fetch leaves the slot untouched and it
                // would otherwise still hold the previous bundle's bytes.
                result[0] = null;
                yield return Fetch(sourcePath + "/" + changed[i], changed[i], onDownloadProgressCallback, result);
                if (result[0] == null)
                {
                    // The local manifest is kept, so the next update tries the missing ones again.
                    Debug.LogWarning("AssetsBundleUpdater: failed to get " + changed[i]);
                    if (onFinishCallback != null) onFinishCallback(false);
                    yield break;
                }
                string target = AssetsBundlePathSetting.AssetsBundleRootPath + "/" + changed[i];
                // Bundle names may contain subfolders, so each file's own directory is created
                // before it is written.
                AssetsBundlePathSetting.EnsurePath(Path.GetDirectoryName(target));
                File.WriteAllBytes(target, result[0]);
                if (processCallback != null) processCallback(changed[i], i + 1, changed.Count);
            }

            // Written only after every changed bundle is on disk, so the saved hashes describe
            // files that were actually written.
            File.WriteAllText(localPath, source.ToJson());
            if (onFinishCallback != null) onFinishCallback(true);
        }

        /// <summary>
        /// Reads a file of the source into result[0], or leaves null. A web download runs off the
        /// main thread and reports its progress once a frame.
        /// </summary>
        private IEnumerator Fetch(string path, string bundlePath, EventAssetsBundleDownloadProgress onProgress, byte[][] result)
        {
            if (!path.StartsWith("http://"))
            {
                result[0] = File.Exists(path) ? File.ReadAllBytes(path) : null;
                yield break;
            }
            // progress[0] holds the bytes read so far and progress[1] the total length, both
            // shared with the download task; for example, 4096 of 16384 reports 0.25.
            long[] progress = new long[2];
            Task<byte[]> task = Download(path, progress);
            while (!task.IsCompleted)
            {
                // Without a Content-Length the total stays 0, so the reported progress is 0 until
                // the download finishes.
                if (onProgress != null) onProgress(bundlePath, progress[1] > 0 ? (float)Interlocked.Read(ref progress[0]) / progress[1] : 0f);
                yield return null;
            }
            // A faulted or cancelled task, including one with a non-success status, leaves
            // result[0] null.
            if (task.Status == TaskStatus.RanToCompletion)
            {
                result[0] = task.Result;
                if (onProgress != null) onProgress(bundlePath, 1f);
            }
        }

        private static async Task<byte[]> Download(string url, long[] progress)
        {
            using (HttpResponseMessage response = await sHttpClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
            {
                // Throws on a non-success status code, which faults the task.
                response.EnsureSuccessStatusCode();
                progress[1] = response.Content.Headers.ContentLength ?? 0;
                using (Stream stream = await response.Content.ReadAsStreamAsync())
                using (MemoryStream memory = new MemoryStream())
                {
                    byte[] buffer = new byte[8192];
                    int read;
                    while ((read = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        memory.Write(buffer, 0, read);
                        // Interlocked keeps the 64-bit count whole while the main thread reads it.
                        Interlocked.Exchange(ref progress[0], memory.Length);
                    }
                    return memory.ToArray();
                }
            }
        }
    }
}
