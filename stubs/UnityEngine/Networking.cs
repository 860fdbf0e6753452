// Stand-in for the Unity engine (not Unity's code): WWW and UnityWebRequest over real HTTP (done
// when the request is sent). A URL without scheme is http://; UNITY_WEB_PROXY names a proxy.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using UnityEngine.Networking;

namespace UnityEngine
{
    /// <summary>Reads a path, a file:// URL or an http URL at once.</summary>
    public class WWW
    {
        public bool isDone { get { return true; } }
        public string error { get; private set; }
        byte[] bytes;
        public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }

        /// <summary>
        /// Unlike Unity's WWW, the whole read happens here in the constructor, so isDone is true at
        /// once.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("http://") || url.StartsWith("https://"))
                {
                    UnityWebRequest request = new UnityWebRequest(url, "GET");
                    request.SendWebRequest();
                    error = request.error;
                    bytes = request.downloadHandler.data;
                }
                else
                    bytes = File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
            }
            catch (IOException e)
            {
                error = e.Message;
            }
        }
    }
}

namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        public byte[] data { get; protected set; }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text { get { return data == null ? "" : System.Text.Encoding.UTF8.GetString(data); } }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        string url, method;
        public UploadHandler uploadHandler;
        public DownloadHandler downloadHandler = new DownloadHandler();
        public bool isDone { get; private set; }
        public string error { get; private set; }
        string contentType = "application/octet-stream";

        public UnityWebRequest(string url, string method)
        {
            this.url = url.Contains("://") ? url : "http://" + url;
            this.method = method;
        }

        /// <summary>
        /// Only Content-Type is kept; every other header is dropped and never sent, unlike Unity.
        /// </summary>
        public void SetRequestHeader(string name, string value)
        {
            if (name == "Content-Type") contentType = value;
        }

        /// <summary>
        /// Blocks until the response arrives or a fixed 10-second timeout passes; Unity sends
        /// asynchronously and by default has no timeout.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            string proxy = Environment.GetEnvironmentVariable("UNITY_WEB_PROXY");
            HttpClientHandler handler = new HttpClientHandler();
            if (!string.IsNullOrEmpty(proxy))
                handler.Proxy = new WebProxy(proxy);
            try
            {
                using (HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
                {
                    HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), url);
                    if (uploadHandler != null)
                    {
                        message.Content = new ByteArrayContent(uploadHandler.data);
                        message.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                    }
                    HttpResponseMessage response = client.Send(message);
                    downloadHandler.data = response.Content.ReadAsByteArrayAsync().Result;
                    if (!response.IsSuccessStatusCode)
                        error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException)
            {
                error = "Cannot connect to destination host";
            }
            isDone = true;
            return new UnityWebRequestAsyncOperation { isDone = true };
        }

        public void Dispose()
        {
            uploadHandler = null;
            downloadHandler = null;
        }
    }
}
