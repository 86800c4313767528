// Stand-in for UnityEngine (Unity engine API): WWW and WWWForm over HttpClient; WWW_BASE redirects every URL.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        /// <summary>
        /// Unity's WWW sets no such timeout. Here a request running over 30 seconds throws inside
        /// the task, and its message becomes error.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool done;
        byte[] body = Array.Empty<byte>();
        string failure;

        public WWW(string url) : this(url, null) { }

        // GET, or POST with the form's fields url-encoded; runs on a background task.
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            string target = Rebase(url);
            Task.Run(async () =>
            {
                try
                {
                    using HttpResponseMessage resp = form == null
                        ? await client.GetAsync(target)
                        : await client.PostAsync(target, new FormUrlEncodedContent(form.fields));
                    body = await resp.Content.ReadAsByteArrayAsync();
                    if (!resp.IsSuccessStatusCode) failure = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
                catch (Exception e) { failure = e.Message; }
                done = true;
            });
        }

        public string url { get; }
        public bool isDone => done;
        public byte[] bytes => done ? body : Array.Empty<byte>();
        public string error => done ? failure : null;

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        // WWW_BASE=http://127.0.0.1:8080 replaces scheme, host and port, keeping path and query.
        static string Rebase(string url)
        {
            string b = Environment.GetEnvironmentVariable("WWW_BASE");
            if (string.IsNullOrEmpty(b) || !Uri.TryCreate(url, UriKind.Absolute, out Uri u)) return url;
            return b.TrimEnd('/') + u.PathAndQuery;
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }
}
