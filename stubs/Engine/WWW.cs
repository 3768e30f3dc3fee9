// Stand-in for UnityEngine.WWW: a real HTTP GET. The request completes before the next frame, so
// a coroutine that yields it resumes on the following frame with text or error set.
using System;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string text { get; } = string.Empty;
        public string error { get; }

        public WWW(string url)
        {
            try
            {
                using (var response = client.GetAsync(url).GetAwaiter().GetResult())
                {
                    if (response.IsSuccessStatusCode) text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    else error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException || e is UriFormatException || e is InvalidOperationException)
            {
                error = "Cannot connect to destination host";
            }
        }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}
