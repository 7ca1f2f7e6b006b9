// Stands in for BestHTTP's HTTPRequest: the request goes out for real through System.Net.Http, and
// the callback runs on the player's main thread (Loom's queue), as BestHTTP calls back from its update.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP
{
    /// <summary>
    /// Also an IEnumerator, so a coroutine can yield on it until the request is done.
    /// </summary>
    public class HTTPRequest : IEnumerator
    {
        static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        readonly HTTPMethods method;
        readonly OnRequestFinishedDelegate callback;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        List<KeyValuePair<string, string>> fields;
        bool done;

        public HTTPRequest(Uri uri) : this(uri, HTTPMethods.Get, null) { }

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) : this(uri, HTTPMethods.Get, callback) { }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            method = methodType;
            this.callback = callback;
        }

        public Uri Uri { get; }
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);
        public byte[] RawData { get; set; }

        /// <summary>
        /// Null until the request is done, and null when it failed or timed out.
        /// </summary>
        public HTTPResponse Response { get; private set; }

        public void SetHeader(string name, string value)
        {
            headers[name] = value;
        }

        /// <summary>
        /// Fields are sent as a multipart form, which then takes the place of RawData.
        /// </summary>
        public void AddField(string fieldName, string value)
        {
            (fields ??= new List<KeyValuePair<string, string>>()).Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public HTTPRequest Send()
        {
            Loom.Initialize();
            var message = new HttpRequestMessage(new HttpMethod(method.ToString().ToUpperInvariant()), Uri);
            if (fields != null)
            {
                var form = new MultipartFormDataContent();
                foreach (var field in fields)
                    form.Add(new StringContent(field.Value), field.Key);
                message.Content = form;
            }
            else if (RawData != null)
            {
                message.Content = new ByteArrayContent(RawData);
            }
            foreach (var header in headers)
            {
                // Content headers go on the body; a form keeps the Content-Type that names its boundary.
                if (message.Headers.TryAddWithoutValidation(header.Key, header.Value) || message.Content == null || fields != null)
                    continue;
                message.Content.Headers.Remove(header.Key);
                message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            _ = Process(message);
            return this;
        }

        async Task Process(HttpRequestMessage message)
        {
            HTTPResponse response = null;
            using (var timeout = new CancellationTokenSource(Timeout))
            {
                try
                {
                    using (var answer = await client.SendAsync(message, timeout.Token))
                        response = new HTTPResponse((int)answer.StatusCode, await answer.Content.ReadAsByteArrayAsync(timeout.Token));
                }
                catch (Exception)
                {
                    // A failed or timed-out request has no response.
                }
            }
            Loom.QueueOnMainThread(() =>
            {
                Response = response;
                done = true;
                callback?.Invoke(this, response);
            });
        }

        object IEnumerator.Current => null;

        bool IEnumerator.MoveNext() => !done;

        void IEnumerator.Reset() { }
    }
}
