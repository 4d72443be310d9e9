// Stand-in for the engine's WWW and WWWForm: real HTTP requests (GET, or POST of a form or of raw
// bytes). A coroutine that yields a WWW resumes once the response is in.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        internal HttpContent Content() => new FormUrlEncodedContent(fields);
        public byte[] data => Content().ReadAsByteArrayAsync().Result;
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        string body = "", failure;
        byte[] raw = new byte[0];

        public WWW(string url) : this(url, () => client.GetAsync(url)) { }
        public WWW(string url, WWWForm form) : this(url, () => client.PostAsync(url, form.Content())) { }
        public WWW(string url, byte[] postData) : this(url, () => client.PostAsync(url, new ByteArrayContent(postData))) { }

        WWW(string url, Func<Task<HttpResponseMessage>> send)
        {
            this.url = url;
            task = Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage response = await send();
                    raw = await response.Content.ReadAsByteArrayAsync();
                    body = Encoding.UTF8.GetString(raw);
                    if (!response.IsSuccessStatusCode)
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e)
                {
                    failure = e.InnerException?.Message ?? e.Message;
                }
            });
        }

        public string url { get; }
        public bool isDone => task.IsCompleted;
        /// <summary>
        /// Before the response is in, text and bytes give empty values here, where Unity's WWW
        /// throws because the download is not ready.
        /// </summary>
        public string text => isDone ? body : "";
        public byte[] bytes => isDone ? raw : new byte[0];
        /// <summary>Null when the request succeeded.</summary>
        public string error => isDone ? failure : null;

        internal void WaitDone() => task.Wait();
    }
}
