// Stands in for UnityEngine.WWW: a download through HttpClient (file:// URLs read the disk),
// usable as a coroutine yield; bytes, text, texture and error once isDone.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<byte[]> download;
        Texture2D loadedTexture;

        public WWW(string url)
        {
            this.url = url;
            download = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)
                ? Task.Run(() => File.ReadAllBytes(url.Substring("file://".Length)))
                : Task.Run(async () =>
                {
                    using (var response = await client.GetAsync(url))
                    {
                        if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
                        return await response.Content.ReadAsByteArrayAsync();
                    }
                });
        }

        public string url { get; }
        public bool isDone => download.IsCompleted;
        public override bool keepWaiting => !isDone;

        public string error => isDone && download.IsFaulted ? download.Exception.GetBaseException().Message : null;

        public byte[] bytes => isDone && error == null ? download.Result : new byte[0];

        public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');

        public Texture2D texture
        {
            get
            {
                // The first texture built is kept and returned on every later read, even one made
                // before the download ends; Unity's WWW allocates a new Texture2D on each read of
                // texture.
                if (loadedTexture == null)
                {
                    loadedTexture = new Texture2D(2, 2);
                    loadedTexture.LoadImage(bytes);
                }
                return loadedTexture;
            }
        }

        public void Dispose() { }

        public static string EscapeURL(string s) => System.Web.HttpUtility.UrlEncode(s);

        public static string UnEscapeURL(string s) => System.Web.HttpUtility.UrlDecode(s);
    }
}
