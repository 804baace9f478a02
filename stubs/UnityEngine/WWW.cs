// Stand-in for the Unity engine: WWW. Plain paths and file:// are read from disk, http:// goes through HttpClient
// (hosts listed in UnityHost.HostMap are sent to this machine instead). The request is made at once; it reads
// as done from the next frame on, as a download in Unity is never done in the frame that started it.
using System;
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

        public string error { get; private set; }

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers)
        {
        }

        private WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            startFrame = Time.frameCount;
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
            // The request blocks here until the whole response is read, whereas Unity's WWW
            // downloads in the background while frames go on.
            HttpResponseMessage response = client.Send(request);
            data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            if (!response.IsSuccessStatusCode)
            {
                error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
        }

        public bool isDone
        {
            get { return Time.frameCount > startFrame; }
        }

        public string text
        {
            get { return isDone ? new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF') : string.Empty; }
        }

        /// <summary>
        /// This does nothing here, whereas Unity's Dispose aborts a download that is still running
        /// and frees the object.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
