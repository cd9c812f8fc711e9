// Stand-in for Unity's web requests (WWW, WWWForm, UnityWebRequest): real HTTP through HttpClient,
// sent through the proxy that http_proxy names, finished in the background and polled by frames.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    /// <summary>One request in flight: the answer's status, body, or the error that stopped it.</summary>
    internal class WebCall
    {
        public volatile bool done;
        public string error;
        public byte[] body;
        public long status;

        static HttpClient client;
        static string clientProxy;

        static HttpClient Client()
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            if (client == null || proxy != clientProxy)
            {
                HttpClientHandler handler = new HttpClientHandler();
                if (!string.IsNullOrEmpty(proxy)) handler.Proxy = new WebProxy(proxy);
                // Requests give up after 10 seconds here; UnityWebRequest's default timeout is 0,
                // meaning no limit.
                client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
                clientProxy = proxy;
            }
            return client;
        }

        public WebCall(HttpRequestMessage request)
        {
            HttpClient http = Client();
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = await http.SendAsync(request))
                    {
                        status = (long)response.StatusCode;
                        body = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode) error = status + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception e) { error = e.GetBaseException().Message; }
                done = true;
            });
        }
    }

    public class WWW
    {
        readonly WebCall call;

        public WWW(string url) { call = new WebCall(new HttpRequestMessage(HttpMethod.Get, url)); }

        public bool isDone { get { return call.done; } }
        public string error { get { return call.error; } }
        public string text { get { return call.body == null ? "" : System.Text.Encoding.UTF8.GetString(call.body); } }
        public Texture2D texture { get { return Texture2D.FromPng(call.body); } }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest
    {
        HttpRequestMessage request;
        WebCall call;

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest { request = new HttpRequestMessage(HttpMethod.Post, uri) { Content = new FormUrlEncodedContent(formData.fields) } };
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Unity throws when a request is sent again; here a second call starts another
            // WebCall.
            call = new WebCall(request);
            WebCall sent = call;
            return new UnityWebRequestAsyncOperation { doneWhen = () => sent.done };
        }

        public bool isNetworkError { get { return call.done && call.status == 0; } }
        public bool isHttpError { get { return call.status >= 400; } }
        public string error { get { return call.error; } }
    }
}
