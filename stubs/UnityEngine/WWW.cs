// Stand-in for the Unity engine (UnityEngine): WWW web request (a real HTTP request run in the background) and WWWForm.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));

        // The body as application/x-www-form-urlencoded bytes.
        public byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string> pair in fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(WebUtility.UrlEncode(pair.Key)).Append('=').Append(WebUtility.UrlEncode(pair.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    // A POST of the form. Yield it (or poll isDone) to wait for the answer.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private volatile bool done;
        private string responseText = "";

        public WWW(string url, WWWForm form)
        {
            byte[] body = form.data;
            Begin(() =>
            {
                ByteArrayContent content = new ByteArrayContent(body);
                content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
                return new HttpRequestMessage(HttpMethod.Post, url) { Content = content };
            });
        }

        public bool isDone => done;

        // The answer's body ("" until done, or when there was no answer).
        public string text => done ? responseText : "";

        public override bool keepWaiting => !done;

        public void Dispose() => cancel.Cancel();

        private void Begin(Func<HttpRequestMessage> makeRequest)
        {
            Task.Run(async () =>
            {
                try
                {
                    using HttpRequestMessage request = makeRequest();
                    using HttpResponseMessage response = await client.SendAsync(request, cancel.Token).ConfigureAwait(false);
                    responseText = await response.Content.ReadAsStringAsync(cancel.Token).ConfigureAwait(false);
                }
                catch (Exception)
                {
                    // No answer: the text stays "".
                }
                finally
                {
                    done = true;
                }
            });
        }
    }
}
