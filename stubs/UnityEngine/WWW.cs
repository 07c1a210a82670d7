// Stand-in of Unity's engine for running the game's scripts here: WWW and WWWForm over real HTTP (HttpClient).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { AutomaticDecompression = DecompressionMethods.None });
        volatile bool done;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, WWWForm form) : this(url, form.data, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Task.Run(() => Send(postData, headers));
        }

        public bool isDone { get { return done; } }
        public string error { get; private set; }
        public string url { get; private set; }
        public byte[] bytes { get; private set; }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

        async Task Send(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                string target = url;
                string server = Environment.GetEnvironmentVariable("QUAVILIX_SERVER");
                if (!string.IsNullOrEmpty(server))
                    target = server.TrimEnd('/') + new Uri(url).PathAndQuery;
                var request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, target);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                }
                foreach (var h in headers ?? new Dictionary<string, string>())
                    request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (var response = await client.SendAsync(request))
                {
                    bytes = await response.Content.ReadAsByteArrayAsync();
                    var received = new Dictionary<string, string>();
                    foreach (var h in response.Headers.Concat(response.Content.Headers))
                        received[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    responseHeaders = received;
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            done = true;
        }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); }
        }
    }
}
