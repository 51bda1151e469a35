// Stand-in for Unity's asset bundles: no bundle format is read here; a bundle file that exists opens as a bundle with no assets, a missing one gives null.
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            var request = new AssetBundleCreateRequest();
            request.assetBundle = File.Exists(path) ? new AssetBundle { name = Path.GetFileName(path) } : null;
            request.Finish();
            return request;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return null;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name)
        {
            var request = new AssetBundleRequest();
            request.Finish();
            return request;
        }

        public AssetBundleRequest LoadAllAssetsAsync<T>()
        {
            var request = new AssetBundleRequest();
            request.allAssets = new Object[0];
            request.Finish();
            return request;
        }

        /// <summary>
        /// The bundle holds no assets, so there is nothing to release.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class AssetBundleRequest : ResourceRequest
    {
        public Object[] allAssets { get; internal set; }
    }

    /// <summary>
    /// An empty manifest: it lists no bundles.
    /// </summary>
    public class AssetBundleManifest : Object
    {
        public string[] GetAllAssetBundles()
        {
            return new string[0];
        }

        public Hash128 GetAssetBundleHash(string assetBundleName)
        {
            return new Hash128();
        }
    }

    public struct Hash128
    {
    }

    /// <summary>
    /// The cache is always empty.
    /// </summary>
    public sealed class Caching
    {
        public static bool IsVersionCached(string url, Hash128 hash)
        {
            return false;
        }

        public static bool ClearOtherCachedVersions(string assetBundleName, Hash128 hash)
        {
            return true;
        }
    }
}
