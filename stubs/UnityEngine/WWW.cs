// Stand-in for Unity's WWW: downloads for real over HTTP. The setting WWW_BASE_URL (for example
// http://127.0.0.1:8000) takes the place of each URL's scheme and host; unset, URLs stay as they are.
using System;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string error;
        public byte[] bytes = new byte[0];

        /// <summary>Downloads at once; a coroutine that yields it resumes on the next frame.</summary>
        public WWW(string url)
        {
            string baseUrl = Environment.GetEnvironmentVariable("WWW_BASE_URL");
            if (!string.IsNullOrEmpty(baseUrl))
            {
                url = baseUrl.TrimEnd('/') + new Uri(url).PathAndQuery;
            }
            Debug.Log("WWW " + url);
            try
            {
                HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
                if (response.IsSuccessStatusCode)
                {
                    bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                }
                else
                {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        /// <summary>A texture of the PNG's size, read from its header.</summary>
        public Texture2D texture
        {
            get { return new Texture2D(BigEndian(16), BigEndian(20)); }
        }

        int BigEndian(int at)
        {
            return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
        }
    }
}
