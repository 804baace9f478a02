// Stand-in for the Unity engine: WWW. Plain paths and file:// are read from disk, http:// goes through HttpClient
// (hosts listed in UnityHost.HostMap are sent to this machine instead). The request is made at once; it reads
// as done from the next frame on, as a download in Unity is never done in the frame that started it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private readonly int startFrame;
        private byte[] data = new byte[0];

        public string url { get; private set; }
        public string error { get; private set; }
        public Dictionary<string, string> responseHeaders { get; private set; }

        public WWW(string url) : this(url, null, (Dictionary<string, string>)null)
        {
        }

        public WWW(string url, byte[] postData) : this(url, postData, (Dictionary<string, string>)null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
        {
        }

        public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, ToDictionary(headers))
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            startFrame = Time.frameCount;
            responseHeaders = new Dictionary<string, string>();
            try
            {
                if (url.StartsWith("http://") || url.StartsWith("https://"))
                {
                    Fetch(MapHost(url), postData, headers);
                }
                else
                {
                    string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
                    data = File.ReadAllBytes(path);
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                data = new byte[0];
            }
        }

        private static Dictionary<string, string> ToDictionary(Hashtable headers)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (headers != null)
            {
                foreach (DictionaryEntry entry in headers)
                {
                    result[entry.Key.ToString()] = Convert.ToString(entry.Value);
                }
            }
            return result;
        }

        private static string MapHost(string url)
        {
            Uri uri = new Uri(url);
            string local;
            if (UnityHost.HostMap.TryGetValue(uri.Authority, out local) || UnityHost.HostMap.TryGetValue(uri.Host, out local))
            {
                return uri.Scheme + "://" + local + uri.PathAndQuery;
            }
            return url;
        }

        private void Fetch(string target, byte[] postData, Dictionary<string, string> headers)
        {
            HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
            }
            if (headers != null)
            {
                foreach (KeyValuePair<string, string> header in headers)
                {
                    if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                    {
                        request.Content.Headers.Remove(header.Key);
                        request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
            }
            HttpResponseMessage response = client.Send(request);
            data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers)
            {
                responseHeaders[header.Key.ToUpperInvariant()] = string.Join(",", header.Value);
            }
            if (!response.IsSuccessStatusCode)
            {
                error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
        }

        public bool isDone
        {
            get { return Time.frameCount > startFrame; }
        }

        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }

        public string text
        {
            get { return isDone ? new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF') : string.Empty; }
        }

        public byte[] bytes
        {
            get { return isDone ? data : new byte[0]; }
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s);
        }

        public static string UnEscapeURL(string s)
        {
            return Uri.UnescapeDataString(s);
        }

        public void Dispose()
        {
        }
    }
}
