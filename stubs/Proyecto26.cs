// Stand-in for the Proyecto26 REST client: real HTTP through System.Net.Http. The request completes
// before the call returns, so its handlers run on the frame loop's thread, as Unity runs them on its
// main thread. A 2xx answer resolves with the body; any other status or a failed connection rejects.
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using RSG;

namespace Proyecto26
{
    public class RequestHelper
    {
        public string Uri { get; set; }
        public Dictionary<string, string> Headers { get; set; }
        public Dictionary<string, string> SimpleForm { get; set; }
        public string BodyString { get; set; }
    }

    public class ResponseHelper
    {
        public string Text { get; set; }
    }

    public class RequestException : System.Exception
    {
        public RequestException(string response) : base(response)
        {
            Response = response;
        }

        public string Response { get; }
    }

    public static class RestClient
    {
        private static readonly HttpClient Client = new HttpClient();

        public static IPromise<ResponseHelper> Get(RequestHelper options) => Send(HttpMethod.Get, options);

        public static IPromise<ResponseHelper> Post(RequestHelper options) => Send(HttpMethod.Post, options);

        /// <summary>
        /// Reads the body with Newtonsoft.Json, where the library's Get&lt;T&gt; uses Unity's
        /// JsonUtility.
        /// </summary>
        public static IPromise<T> Get<T>(string url) => new Promise<T>((resolve, reject) =>
            resolve(JsonConvert.DeserializeObject<T>(Fetch(HttpMethod.Get, new RequestHelper { Uri = url }))));

        private static IPromise<ResponseHelper> Send(HttpMethod method, RequestHelper options) =>
            new Promise<ResponseHelper>((resolve, reject) => resolve(new ResponseHelper { Text = Fetch(method, options) }));

        private static string Fetch(HttpMethod method, RequestHelper options)
        {
            var request = new HttpRequestMessage(method, options.Uri);
            foreach (KeyValuePair<string, string> header in options.Headers ?? new Dictionary<string, string>())
            {
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }

            if (options.SimpleForm != null)
            {
                request.Content = new FormUrlEncodedContent(options.SimpleForm);
            }
            else if (options.BodyString != null)
            {
                request.Content = new StringContent(options.BodyString, Encoding.UTF8, "application/json");
            }

            try
            {
                using HttpResponseMessage response = Client.Send(request);
                string body = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                // A failing status rejects with the body alone, while the library's
                // RequestException also carries the status code.
                return response.IsSuccessStatusCode ? body : throw new RequestException(body);
            }
            catch (HttpRequestException e)
            {
                throw new RequestException(e.Message);
            }
        }
    }
}
