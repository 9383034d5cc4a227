// Plain stand-in of the Unity engine: WWW (a real HTTP GET through HttpClient on a background task) and WWWForm.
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
        readonly string m_Url;
        volatile bool m_Done;
        byte[] m_Bytes = new byte[0];
        Texture2D m_Texture;

        public override bool keepWaiting => !m_Done;
        public string text => m_Done ? Encoding.UTF8.GetString(m_Bytes) : "";
        public string error { get; private set; }
        /// <summary>
        /// texture is a blank 64×64 Texture2D named after the URL. Unity's WWW decodes the
        /// downloaded image instead.
        /// </summary>
        public Texture2D texture => m_Texture ?? (m_Texture = new Texture2D(64, 64) { name = m_Url });

        public WWW(string url)
        {
            m_Url = url;
            Task.Run(async () =>
            {
                try
                {
                    using (var resp = await s_Client.GetAsync(url))
                    {
                        if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                        m_Bytes = await resp.Content.ReadAsByteArrayAsync();
                    }
                }
                catch (Exception e) { error = e.Message; } // a failed request leaves text empty
                finally { m_Done = true; }
            });
        }

        public void Dispose() { }
    }

    public class WWWForm
    {
        public Dictionary<string, string> fields = new Dictionary<string, string>();
        public void AddField(string fieldName, string value) => fields[fieldName] = value ?? "";
    }
}
