// Stand-in for Unity's WWW: a real HTTP GET made with HttpClient, finished inside the constructor (engine not available here).
using System;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }

        public WWW(string url)
        {
            bytes = new byte[0];
            try
            {
                using (HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult())
                {
                    bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            isDone = true;
        }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture
        {
            get
            {
                var tex = new Texture2D(2, 2);
                tex.LoadImage(bytes);
                return tex;
            }
        }

        /// <summary>
        /// An empty body; Unity's Dispose aborts a request still running, which cannot happen here
        /// since the constructor finishes the request.
        /// </summary>
        public void Dispose() { }
    }
}
