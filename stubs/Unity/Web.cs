// Stand-in for the Unity engine (UnityEngine.WWW, UnityEngine.Networking): requests go over
// HttpClient, through its default proxy, and finish before the coroutine that waits resumes.
using System;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    internal static class Http
    {
        /// <summary>Status 0 with an error for a request that got no answer.</summary>
        internal static (int status, string error, byte[] body) Get(string url, int timeoutSeconds)
        {
            using (var client = new HttpClient())
            {
                // A timeout of 0 keeps HttpClient's default of 100 seconds, whereas Unity's 0
                // means no timeout.
                if (timeoutSeconds > 0) client.Timeout = TimeSpan.FromSeconds(timeoutSeconds);
                try
                {
                    using (HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult())
                    {
                        byte[] body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                        int status = (int)response.StatusCode;
                        return (status, status >= 400 ? "HTTP/1.1 " + status + " " + response.ReasonPhrase : null, body);
                    }
                }
                catch (TaskCanceledException) { return (0, "Request timeout", new byte[0]); }
                catch (Exception) { return (0, "Cannot connect to destination host", new byte[0]); }
            }
        }

        /// <summary>Width and height from a PNG's header; 0 by 0 for anything else.</summary>
        internal static Texture2D Texture(byte[] data)
        {
            bool png = data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
            int Read(int at) => data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
            return png ? new Texture2D(Read(16), Read(20)) : new Texture2D(0, 0);
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url)
        {
            (int _, string error, byte[] body) = Http.Get(url, 0);
            this.error = error;
            bytes = body;
        }

        public string error { get; }
        public byte[] bytes { get; private set; }
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
        public Texture2D texture => Http.Texture(bytes);
        public override bool keepWaiting => false;

        /// <summary>Releases the body; reading it afterwards throws.</summary>
        public void Dispose() => bytes = null;
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; } = new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(data);
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        readonly string url;
        public int timeout;

        UnityWebRequest(string url) { this.url = url; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            (int status, string error, byte[] body) = Http.Get(url, timeout);
            this.error = error;
            isNetworkError = status == 0;
            isHttpError = status >= 400;
            downloadHandler.data = body;
            return new UnityWebRequestAsyncOperation { isDone = true };
        }

        /// <summary>Releases the body; reading it afterwards throws.</summary>
        public void Dispose() => downloadHandler.data = null;
    }
}
