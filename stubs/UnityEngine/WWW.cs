// Plain stand-in of the Unity engine: WWW (real HTTP through HttpClient on a background task) and WWWForm.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool m_Done;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        Texture2D m_Texture;

        public string url { get; }
        public bool isDone => m_Done;
        public override bool keepWaiting => !m_Done;
        public float progress => m_Done ? 1f : 0f;
        public byte[] bytes => m_Bytes;
        public string text => m_Done ? Encoding.UTF8.GetString(m_Bytes) : "";
        public string error => m_Error;
        public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();
        public Texture2D texture => m_Texture ?? (m_Texture = new Texture2D(64, 64) { name = url });

        public WWW(string url) : this(url, (HttpContent)null) { }
        public WWW(string url, WWWForm form) : this(url, form == null ? null : new FormUrlEncodedContent(form.fields)) { }
        public WWW(string url, byte[] postData) : this(url, postData == null ? null : new ByteArrayContent(postData)) { }

        WWW(string url, HttpContent content)
        {
            this.url = url;
            Task.Run(async () =>
            {
                try
                {
                    using (var resp = content == null ? await s_Client.GetAsync(url) : await s_Client.PostAsync(url, content))
                    {
                        m_Bytes = await resp.Content.ReadAsByteArrayAsync();
                        foreach (var h in resp.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                        if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                }
                catch (Exception e) { m_Error = e.GetBaseException().Message; }
                finally { m_Done = true; }
            });
        }

        public void Dispose() { }
    }

    public class WWWForm
    {
        public Dictionary<string, string> fields = new Dictionary<string, string>();
        public Dictionary<string, string> headers { get; } = new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
        public void AddField(string fieldName, string value) => fields[fieldName] = value ?? "";
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var kv in fields)
                    sb.Append(sb.Length > 0 ? "&" : "").Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(kv.Value));
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }
}
