// Stand-in for the engine's UnityWebRequest family (UnityEngine.Networking): no network here; file:// URLs read the local file, any other URL fails with a connection error.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    /// <summary>
    /// A web request. This machine has no network: a file:// URL reads the file (completing at once),
    /// any other URL completes with <see cref="Result.ConnectionError"/>.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        /// <summary>Outcome of a request.</summary>
        public enum Result
        {
            InProgress = 0,
            Success = 1,
            ConnectionError = 2,
            ProtocolError = 3,
            DataProcessingError = 4
        }

        private const string FILE_SCHEME = "file:";

        private Result m_Result = Result.InProgress;
        private string m_Error;
        private bool m_Sent;

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
        }

        public string url { get; set; }

        public string method { get; set; }

        /// <summary>Receives the response body.</summary>
        public DownloadHandler downloadHandler { get; set; }

        public bool isDone => m_Result != Result.InProgress;

        public Result result => m_Result;

        /// <summary>A description of the failure, or null on success.</summary>
        public string error => m_Error;

        public bool isNetworkError => m_Result == Result.ConnectionError;

        public bool isHttpError => m_Result == Result.ProtocolError;

        /// <summary>A GET request whose body is kept as bytes and text.</summary>
        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer());
        }

        /// <summary>Sends the request; here it completes before returning.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Sent)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; its state cannot be changed.");
            }
            m_Sent = true;

            string path = LocalPath(url);
            if (path == null)
            {
                Fail(Result.ConnectionError, "Cannot resolve destination host");
            }
            else if (!File.Exists(path))
            {
                Fail(Result.ConnectionError, "Cannot connect to destination host");
            }
            else
            {
                byte[] data;
                try
                {
                    data = File.ReadAllBytes(path);
                }
                catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
                {
                    data = null;
                }

                if (data == null)
                {
                    Fail(Result.ConnectionError, "Cannot connect to destination host");
                }
                else if (downloadHandler != null && !downloadHandler.Receive(data))
                {
                    Fail(Result.DataProcessingError, downloadHandler.ProcessingError);
                }
                else
                {
                    m_Result = Result.Success;
                }
            }
            return new UnityWebRequestAsyncOperation(this);
        }

        public void Dispose()
        {
        }

        private void Fail(Result result, string error)
        {
            m_Result = result;
            m_Error = error;
        }

        // The local path of a file URL ("file:///C:/a.png", "file:///tmp/a.png", "file:////tmp/a.png"), or null.
        private static string LocalPath(string url)
        {
            if (url == null || !url.StartsWith(FILE_SCHEME, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            string path = Uri.UnescapeDataString(url.Substring(FILE_SCHEME.Length));
            string trimmed = path.TrimStart('/', '\\');
            if (trimmed.Length >= 2 && char.IsLetter(trimmed[0]) && trimmed[1] == ':')
            {
                return trimmed;
            }
            return "/" + trimmed;
        }
    }

    /// <summary>The operation a sent request is awaited through (yield it from a coroutine).</summary>
    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) : base(request.isDone)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; }
    }

    /// <summary>Receives the body of a request.</summary>
    public abstract class DownloadHandler : IDisposable
    {
        private byte[] m_Data;

        /// <summary>The bytes received, or null before completion.</summary>
        public byte[] data => m_Data;

        /// <summary>The bytes received as UTF-8 text, or null before completion.</summary>
        public string text => m_Data == null ? null : System.Text.Encoding.UTF8.GetString(m_Data);

        public bool isDone => m_Data != null;

        internal string ProcessingError { get; private protected set; }

        public void Dispose()
        {
        }

        // Takes the whole body; false when it cannot be processed.
        internal virtual bool Receive(byte[] body)
        {
            m_Data = body;
            return true;
        }
    }

    /// <summary>Keeps the body as bytes and text.</summary>
    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    /// <summary>Decodes the body as an image (PNG, or JPEG size only) into a Texture2D.</summary>
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        private readonly bool m_Readable;
        private Texture2D m_Texture;

        public DownloadHandlerTexture() : this(true)
        {
        }

        public DownloadHandlerTexture(bool readable)
        {
            m_Readable = readable;
        }

        /// <summary>The decoded texture, or null before completion or when the body is not an image.</summary>
        public Texture2D texture => m_Texture;

        internal override bool Receive(byte[] body)
        {
            base.Receive(body);
            Texture2D texture = new Texture2D(2, 2);
            if (!texture.LoadImage(body, !m_Readable))
            {
                Object.Destroy(texture);
                ProcessingError = "Failed to decode image";
                return false;
            }
            m_Texture = texture;
            return true;
        }
    }

    /// <summary>Requests that download an image.</summary>
    public static class UnityWebRequestTexture
    {
        /// <summary>A GET request whose body is decoded into a readable texture.</summary>
        public static UnityWebRequest GetTexture(string uri)
        {
            return new UnityWebRequest(uri, "GET", new DownloadHandlerTexture(true));
        }
    }
}
