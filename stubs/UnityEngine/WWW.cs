// Stand-in for Unity's WWW (UnityEngine): reads file:// URLs, plain paths and http(s) URLs of this machine (127.0.0.1, localhost), all at once in the constructor, so isDone is true as soon as it exists; a failure sets error.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private readonly byte[] data;

        public bool isDone { get; private set; }
        public string error { get; private set; }

        public string text
        {
            get { return data == null ? string.Empty : Encoding.UTF8.GetString(data); }
        }

        /// <summary>
        /// A new texture holding the downloaded image, or null when nothing was downloaded.
        /// </summary>
        public Texture2D texture
        {
            get
            {
                if (data == null)
                {
                    return null;
                }
                var tex = new Texture2D(2, 2);
                tex.LoadImage(data);
                return tex;
            }
        }

        public WWW(string url)
        {
            try
            {
                data = load(url);
            }
            catch (Exception e)
            {
                data = null;
                error = e.Message;
            }
            isDone = true;
        }

        public static string UnEscapeURL(string s)
        {
            return Uri.UnescapeDataString(s);
        }

        public void Dispose()
        {
        }

        private static byte[] load(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentException("empty URL");
            }
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.IsFile)
            {
                string path = uri != null && uri.IsFile ? uri.LocalPath : url;
                return File.ReadAllBytes(path);
            }
            if ((uri.Scheme == "http" || uri.Scheme == "https") && (uri.IsLoopback || uri.Host == "localhost"))
            {
                using (var client = new HttpClient())
                using (var response = client.GetAsync(uri).GetAwaiter().GetResult())
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
                    }
                    return response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                }
            }
            throw new InvalidOperationException("Cannot reach " + uri.Host + ": only this machine is served");
        }
    }
}
