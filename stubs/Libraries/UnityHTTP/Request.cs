// Small working replacement of UnityHTTP (HTTP.Request / HTTP.Response), written from its callers: an asynchronous HTTP request whose callback runs on the game's main thread.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.StandIn;

namespace HTTP
{
    /// <summary>
    /// Send runs the request on the thread pool with HttpClient and queues the callback to the main thread
    /// (Engine.RunOnMainThread), so it runs in a later frame. An HTTP error status still gives a response;
    /// a network failure leaves response null.
    /// </summary>
    public class Request
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        public Response response;

        readonly string method;
        readonly string uri;

        readonly byte[] bytes;
        readonly Dictionary<string, string> fields;

        public Request(string method, string uri, byte[] bytes)
        {
            this.method = method;
            this.uri = uri;
            this.bytes = bytes;
        }

        public Request(string method, string uri, WWWForm form)
        {
            this.method = method;
            this.uri = uri;
            fields = new Dictionary<string, string>(form.fields);
        }

        public void Send(Action<Request> callback)
        {
            int sentFrame = Time.frameCount;
            Task.Run(async () =>
            {
                string failure = null;
                try
                {
                    var message = new HttpRequestMessage(new HttpMethod(method.ToUpperInvariant()), uri);
                    if (fields != null) message.Content = new FormUrlEncodedContent(fields);
                    else if (bytes != null) message.Content = new ByteArrayContent(bytes);
                    using (var answer = await client.SendAsync(message).ConfigureAwait(false))
                        response = new Response((int)answer.StatusCode, await answer.Content.ReadAsByteArrayAsync().ConfigureAwait(false));
                }
                catch (Exception e)
                {
                    failure = e.Message;
                }
                Engine.RunOnMainThread(() =>
                {
                    if (Time.frameCount < sentFrame) return; // sent before Engine.Reset
                    if (failure != null) Debug.LogWarning("HTTP " + method + " " + uri + " failed: " + failure);
                    if (callback != null) callback(this);
                });
            });
        }
    }
}
