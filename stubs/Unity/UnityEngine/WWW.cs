// Stands in for UnityEngine.WWW and WWWForm: a synchronous form-url-encoded POST (or GET) over System.Net.Http, done when constructed.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        public string url { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1; } }
        public string text { get { return bytes == null ? "" : new System.IO.StreamReader(new System.IO.MemoryStream(bytes), Encoding.UTF8, true).ReadToEnd(); } }

        public WWW(string url) : this(url, (WWWForm)null) { }
        /// <summary>
        /// The request finishes inside the constructor and blocks the caller, so isDone is true and
        /// progress is 1 at once, unlike Unity, where WWW loads in the background.
        /// </summary>
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            bytes = new byte[0];
            try
            {
                HttpResponseMessage r = form == null ? client.GetAsync(url).GetAwaiter().GetResult()
                    : client.PostAsync(url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
                bytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                if ((int)r.StatusCode != 200) error = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e is System.Threading.Tasks.TaskCanceledException ? "Request timeout" : e.InnerException?.Message ?? e.Message;
            }
        }

        public void Dispose() { }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
    }
}
