// Stand-in for Unity's WWW and WWWForm (real HTTP requests through HttpClient), written for this project.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// Form fields sent as application/x-www-form-urlencoded.
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        internal byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var f in fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(System.Net.WebUtility.UrlEncode(f.Key)).Append('=').Append(System.Net.WebUtility.UrlEncode(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    /// An HTTP request started at once on a background thread: GET, or POST with a WWWForm.
    /// A coroutine that yields it waits until isDone.
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient();

        volatile bool m_Done;
        byte[] m_Bytes = new byte[0];
        string m_Error;

        public WWW(string url) : this(url, (HttpContent)null) { }
        public WWW(string url, WWWForm form) : this(url, MakeContent(form)) { }

        WWW(string url, HttpContent content)
        {
            this.url = url;
            Task.Run(async () =>
            {
                try
                {
                    var req = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = content };
                    using (var resp = await client.SendAsync(req))
                    {
                        m_Bytes = await resp.Content.ReadAsByteArrayAsync();
                        int code = (int)resp.StatusCode;
                        if (code < 200 || code > 299) m_Error = code + " " + resp.ReasonPhrase;
                    }
                }
                catch (Exception e) { m_Error = e.Message; }
                m_Done = true;
            });
        }

        static HttpContent MakeContent(WWWForm form)
        {
            var c = new ByteArrayContent(form.data);
            c.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
            return c;
        }

        public string url { get; }
        public bool isDone { get { return m_Done; } }
        public override bool keepWaiting { get { return !m_Done; } }

        /// Null when the answer was 2xx, else "code reason" (e.g. "404 Not Found") or the failure's message.
        public string error { get { return m_Done ? m_Error : null; } }
        /// The body received (empty until done).
        public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
        /// The body as UTF-8 text (empty until done).
        public string text { get { return m_Done ? Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF') : ""; } }
    }
}
