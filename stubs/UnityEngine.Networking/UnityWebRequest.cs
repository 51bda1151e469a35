// Stand-in for UnityWebRequest: there is no network here, so every request completes at once with a connection error.
namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        public string url { get; }
        public string method { get; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => false;
        public long responseCode => 0;
        public ulong downloadedBytes => 0;
        public bool isDone { get; private set; }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation();
            isNetworkError = true;
            error = "Cannot connect to destination host";
            isDone = true;
            operation.Finish();
            return operation;
        }

        /// <summary>
        /// No response arrived, so it has no headers.
        /// </summary>
        public string GetResponseHeader(string name)
        {
            return null;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class DownloadHandler
    {
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        /// <summary>
        /// A request never succeeds here, so there is no downloaded bundle.
        /// </summary>
        public static AssetBundle GetContent(UnityWebRequest www)
        {
            return null;
        }
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri, uint crc)
        {
            return new UnityWebRequest(uri, "GET");
        }

        public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc)
        {
            return new UnityWebRequest(uri, "GET");
        }
    }
}
