/*
 * A persistent singleton that loads the skins and tracks asset bundles, either from
 * StreamingAssets or from a remote base URL. When caching is on, remote loading uses version
 * hashes from a separately downloaded manifest bundle. Callers first run LoadSkinBundle or
 * LoadTrackBundle, then LoadSkinAsset or LoadTrackAsset to pull the data asset out of the loaded
 * bundle. Nested coroutines hand results back through a CoReciever's Data. Request, bytesLoaded
 * and finishedLoading expose progress. Remote downloads retry without limit, pausing repeatDelay
 * seconds between attempts, and LoadBundlesManually bypasses bundles with inspector-assigned
 * assets.
 */
using Drasarex.MB;
using Drasarex.MB.Core;
using Drasarex.MB.Data;
using Drasarex.MB.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace Drasarex.MB.Core
{
    public class AssetBundlesManager : MonoBehaviour
    {
        public static AssetBundlesManager Instance { get; private set; }
        /// <summary>
        /// The operation currently in flight, for progress display. It is reset by LoadBundle and
        /// set by remote downloads and asset loads, but stays null during local loads.
        /// </summary>
        public AsyncOperation Request { get; private set; }
        public AssetBundle ManifestBundle { get; private set; }
        public AssetBundle SkinsBundle { get; private set; }
        public AssetBundle TracksBundle { get; private set; }
        public SkinDataAsset SkinsAsset { get; private set; }
        public TrackDataAsset TracksAsset { get; private set; }
        public ulong bytesToLoad { get; private set; }
        /// <summary>
        /// Accumulates across remote loads, because each download adds its bytes to the value it
        /// started from. After a 3 MB bundle, a second download counts up from 3 MB.
        /// </summary>
        public ulong bytesLoaded { get; private set; }
        /// <summary>
        /// Shared by all four public loaders. It is false while any of them runs and true once it
        /// finishes, whether or not the load succeeded.
        /// </summary>
        public bool finishedLoading { get; private set; }

        [SerializeField] private AssetBundlesSource FileSource = AssetBundlesSource.Remote;
        [SerializeField] private bool EnableCache = true;
        [SerializeField] private bool useCDNforDev = true;
        [SerializeField] private bool SingleBundleLoad = true;
        [SerializeField] private float repeatDelay = 5f;
        [SerializeField] private SkinDataAsset customSkinData;
        [SerializeField] private TrackDataAsset customTrackData;
        
        private string RemoteSourceUrl = string.Empty;
        private AssetBundleManifest manifest;

        #region Default

        private void Awake()
        {
            // The base URL is chosen before the singleton check, so a duplicate instance also sets
            // it before it is destroyed.
            if(useCDNforDev)
            {
                RemoteSourceUrl = "https://cdn.example/resources/AssetBundles/Android/Develop/";
            }
            else
            {
                RemoteSourceUrl = "https://mirror.example/resources/AssetBundles/Minerbeat/AssetBundles/Android/Develop/";
            }

            // The first instance is kept and survives scene loads; any later instance destroys its
            // own GameObject.
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        public void LoadBundlesManually()
        {
            SkinsAsset = customSkinData;
            TracksAsset = customTrackData;
        }

        /// <summary>
        /// Downloads the manifest bundle only when the source is not local and none is loaded yet.
        /// It uses LoadBasicBundle, which ignores the cache, then reads its AssetBundleManifest.
        /// When SingleBundleLoad is off, the loaded manifest bundle is unloaded before the null
        /// check.
        /// </summary>
        public IEnumerator GetBundlesManifest()
        {
            if (ManifestBundle != null && !SingleBundleLoad)
            {
                ManifestBundle.Unload(true);
            }

            CoReciever reciever = new CoReciever();

            // The manifest just for Development
            if (FileSource != AssetBundlesSource.Local && ManifestBundle == null)
            {
                string bundleInfoName = Constant.RELEASE_BUNDLE_NAME;
                bundleInfoName = Constant.DEVELOP_BUNDLE_NAME;

                yield return StartCoroutine(LoadBasicBundle(bundleInfoName, reciever));
                ManifestBundle = reciever.Data as AssetBundle;
                manifest = ManifestBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
            }
        }

        /// <summary>
        /// Sums the Content-Length of HEAD responses for every bundle not already cached under its
        /// manifest hash. For example, three bundles with one cached and the others at 1000 and
        /// 2500 bytes give 3500. The total is handed back as a ulong in reciever.Data.
        /// </summary>
        private IEnumerator GetBundlesSize(AssetBundleManifest manifest, CoReciever reciever)
        {
            ulong totalSize = 0;
            string[] allBundles = manifest.GetAllAssetBundles();

            foreach (var bundleName in allBundles)
            {
                Hash128 hash = manifest.GetAssetBundleHash(bundleName);

                if (EnableCache && Caching.IsVersionCached(bundleName, hash))
                {
                    continue;
                }

                string url = $"{RemoteSourceUrl}{bundleName}";
                UnityWebRequest req = new UnityWebRequest(url, "HEAD");

                yield return req.SendWebRequest();

                totalSize += ulong.Parse(req.GetResponseHeader("Content-Length"));
            }

            reciever.Data = totalSize;
        }

        public IEnumerator LoadTrackBundle()
        {
            if (TracksBundle != null)
            {
                // Unload(true) also destroys objects loaded from the old bundle, so assets taken
                // from it become invalid.
                TracksBundle.Unload(true);
            }

            CoReciever reciever = new CoReciever();
            finishedLoading = false;
            yield return StartCoroutine(LoadBundle("tracks.zip", reciever));

            if (reciever.Data != null)
            {
                // TracksBundle is replaced only when a bundle came back.
                TracksBundle = reciever.Data as AssetBundle;
            }

            finishedLoading = true;
        }

        /// <summary>
        /// Needs LoadTrackBundle to have run first. The asset is loaded as a ScriptableObject and
        /// cast, so an asset of another type leaves TracksAsset unchanged.
        /// </summary>
        public IEnumerator LoadTrackAsset()
        {
            CoReciever reciever = new CoReciever();
            finishedLoading = false;

            if (TracksBundle != null)
            {
                yield return StartCoroutine(LoadFromBundle<ScriptableObject>("TrackDataAsset", TracksBundle, reciever));
                if (reciever.Data != null)
                {
                    TracksAsset = reciever.Data as TrackDataAsset;
                }
            }
            else
            {
                Debug.Log("ERROR. TracksBundle is null!");
            }

            finishedLoading = true;
        }

        public IEnumerator LoadSkinBundle()
        {
            if (SkinsBundle != null)
            {
                SkinsBundle.Unload(true);
            }

            CoReciever reciever = new CoReciever();
            finishedLoading = false;
            yield return StartCoroutine(LoadBundle("skins.zip", reciever));

            if (reciever.Data != null)
            {
                SkinsBundle = reciever.Data as AssetBundle;
            }

            finishedLoading = true;
        }

        public IEnumerator LoadSkinAsset()
        {
            CoReciever reciever = new CoReciever();
            finishedLoading = false;
            
            if (SkinsBundle != null)
            {
                yield return StartCoroutine(LoadFromBundle<ScriptableObject>("SkinDataAsset", SkinsBundle, reciever));
                if (reciever.Data != null)
                {
                    SkinsAsset = reciever.Data as SkinDataAsset;
                }
            }
            else
            {
                Debug.Log("ERROR. SkinsBundle is null!");
            }

            finishedLoading = true;
        }

        #endregion

        /// <summary>
        /// Request is cleared first so an old operation is not reported as this load's progress.
        /// Yielding the nested enumerator runs it to completion before this coroutine continues.
        /// </summary>
        private IEnumerator LoadBundle(string bundleName, CoReciever reciever)
        {
            Request = null;

            switch (FileSource)
            {
                case AssetBundlesSource.Local:
                    yield return LoadLocal(bundleName, reciever);
                    break;
                case AssetBundlesSource.Remote:
                    yield return LoadRemote(bundleName, reciever);
                    break;
            }
        }

        /// <summary>
        /// A missing file gives a null assetBundle, which callers see as null Data; local loads are
        /// not retried.
        /// </summary>
        private IEnumerator LoadLocal(string bundleName, CoReciever reciever)
        {
            AssetBundleCreateRequest bundleRequest = AssetBundle.LoadFromFileAsync(Path.Combine(Application.streamingAssetsPath, bundleName));
            yield return bundleRequest;
            reciever.Data = bundleRequest.assetBundle;
        }

        /// <summary>
        /// Downloads without version hash or CRC check, so it never uses the cache. It repeats
        /// until a request succeeds.
        /// </summary>
        private IEnumerator LoadBasicBundle(string bundleName, CoReciever reciever)
        {
            string url = $"{RemoteSourceUrl}{bundleName}";
            bool repeatRequired = true;
            int repeatedCount = 0;

            while (repeatRequired)
            {
                UnityWebRequest request = UnityWebRequestAssetBundle.GetAssetBundle(url, 0);
                yield return request.SendWebRequest();

                if (!request.isNetworkError && !request.isHttpError && string.IsNullOrEmpty(request.error))
                {
                    repeatRequired = false;
                    reciever.Data = DownloadHandlerAssetBundle.GetContent(request);
                    RequestLog(bundleName, request.responseCode);
                }
                else
                {
                    string errorString = string.IsNullOrEmpty(request.error) ? "" : request.error;
                    Debug.Log($"ERROR! Network error: {errorString}");

                    float timeout = repeatDelay;
                    // Counts down with unscaled time so retries continue while the game is paused.
                    // A 5 s delay at 0.016 s frames takes about 313 frames.
                    while (timeout > 0)
                    {
                        timeout -= Time.unscaledDeltaTime;
                        yield return null;
                    }

                    repeatedCount++;
                    Debug.Log($"Trying to repeat load {bundleName}. Attempt: {repeatedCount}");
                }
            }
        }

        private IEnumerator LoadRemote(string bundleName, CoReciever reciever)
        {
            reciever.Data = null;

            /// Get URI for the bundle
            string url = $"{RemoteSourceUrl}{bundleName}";

            /// Manifest logic
            Hash128 hash = new Hash128();
            // With caching on, the manifest is ensured first so the bundle's hash can be looked
            // up.
            if (EnableCache)
            {
                yield return StartCoroutine(GetBundlesManifest());
                if (manifest != null)
                {
                    hash = manifest.GetAssetBundleHash(bundleName);
                }
            }

            /// Do web request until got the bundle
            bool repeatRequired = true;
            int repeatedCount = 0;
            ulong initialByteCount = bytesLoaded;

            while (repeatRequired)
            {
                // With a manifest, the hashed overload lets Unity serve a cached copy whose hash
                // matches instead of downloading.
                UnityWebRequest request =
                    EnableCache && manifest != null
                    ? UnityWebRequestAssetBundle.GetAssetBundle(url, hash, 0)
                    : UnityWebRequestAssetBundle.GetAssetBundle(url, 0);
                
                Request = request.SendWebRequest();

                // Polls each frame rather than yielding the operation, so bytesLoaded can be
                // updated while the download runs.
                while (!request.isDone)
                {
                    yield return null;
                    bytesLoaded = initialByteCount + request.downloadedBytes;
                }

                if (string.IsNullOrEmpty(request.error) && !request.isNetworkError && !request.isHttpError)
                {
                    repeatRequired = false;
                    reciever.Data = DownloadHandlerAssetBundle.GetContent(request);
                    RequestLog(bundleName, request.responseCode);

                    // Only a 200 response, a fresh download, clears older cached versions of this
                    // bundle, leaving the current hash as the one kept.
                    if (EnableCache && IsOK(request.responseCode))
                    {
                        bool cacheCleared = Caching.ClearOtherCachedVersions(bundleName, hash);

                        if (cacheCleared)
                        {
                            Debug.Log($"Any other <color=yellow>{bundleName}</color> bundles is cleared from cash.");
                        }
                    }
                }
                else
                {
                    string errorString = !string.IsNullOrEmpty(request.error) ? request.error : string.Empty;
                    Debug.Log($"<color=red>ERROR.</color> AssetBundle {bundleName} load error: {errorString}");

                    // Same unscaled-time pause as LoadBasicBundle before the request is rebuilt
                    // and sent again.
                    float timeout = repeatDelay;
                    while (timeout > 0)
                    {
                        timeout -= Time.unscaledDeltaTime;
                        yield return null;
                    }

                    repeatedCount++;
                    Debug.Log($"Trying to repeat load {bundleName}. Attempt: {repeatedCount}");
                }
            }
        }

        #region Load From Bundle

        /// <summary>
        /// Publishes the asset request as Request for progress. Data receives the asset, or null
        /// when the bundle has no item of that name and type.
        /// </summary>
        private IEnumerator LoadFromBundle<T>(string itemName, AssetBundle bundle, CoReciever reciever) where T : UnityEngine.Object
        {
            AssetBundleRequest request = bundle.LoadAssetAsync<T>(itemName);
            Request = request;

            yield return request;
            reciever.Data = request.asset;
        }

        /// <summary>
        /// Data receives the whole array of matching assets rather than a single object.
        /// </summary>
        private IEnumerator LoadAllFromBundle<T>(AssetBundle bundle, CoReciever reciever) where T : UnityEngine.Object
        {
            AssetBundleRequest request = bundle.LoadAllAssetsAsync<T>();
            yield return request;

            reciever.Data = request.allAssets;
        }

        #endregion

        private void RequestLog(string objectName, long responseCode)
        {
            Debug.Log($"<color=orange>UnityWebRequest</color> for <color=orange>\"{objectName}\"</color> finished. " +
                $"Code: <color=orange>{responseCode} - {GetResponseCodeDescription(responseCode)}</color>");
        }

        /// <summary>
        /// Only 200 counts, so other success codes and the code 0 case are not treated as OK.
        /// </summary>
        private bool IsOK(long responseCode)
        {
            return responseCode == 200;
        }

        /// <summary>
        /// Codes not listed give an empty description in the log.
        /// </summary>
        private string GetResponseCodeDescription(long responseCode)
        {
            string description = string.Empty;

            switch (responseCode)
            {
                case -1:
                    description = "Not Processed";
                    break;
                case 0:
                    description = "Loaded From Cash";
                    break;
                case 200:
                    description = "OK";
                    break;
                case 403:
                    description = "Forbidden";
                    break;
                case 404:
                    description = "Not Found";
                    break;
                case 500:
                    description = "Internal Server Error";
                    break;
                    
                default:
                    break;
            }

            return description;
        }
    }
}
