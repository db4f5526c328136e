/*
 * Static, process-wide HTTP helper for the KSeF API, with a fixed map of base addresses per server
 * type. Create prepares the shared client's default headers and stores the target in Address, and
 * a following SendAsync or SendAsyncWithFileResponse sends to that Address. Because the client,
 * headers and Address are shared static state, Create must run before each send, and requests
 * issued in parallel would overwrite one another's headers and target.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace ImportJPK.DataModels.KSeF
{
    class HttpRequest
    {
        public static HttpClient client { get; set; }
        /// <summary>
        /// Must be set, typically from KSeFUrls, before Create is called without an override,
        /// otherwise Address is only the endpoint.
        /// </summary>
        public static string baseUrl;
        /// <summary>
        /// KSeF 2.0 server addresses; baseUrl is taken from here for the selected server.
        /// </summary>
        public static Dictionary<SerwerKsefType, string> KSeFUrls = new Dictionary<SerwerKsefType, string>
        {
            { SerwerKsefType.Test, "https://api-test.ksef.mf.gov.pl" },
            { SerwerKsefType.Demo, "https://api-demo.ksef.mf.gov.pl" },
            { SerwerKsefType.Produkcja, "https://api.ksef.mf.gov.pl" }
        };
        /// <summary>
        /// Last target built by Create; the send methods read it instead of taking a URL.
        /// </summary>
        public static string Address { get; set; }

        /// <summary>
        /// Headers are cleared first so a token from an earlier request is not carried into the
        /// next. An empty string means the header is omitted. Accept is added after the clear, so
        /// exactly one Accept value is sent.
        /// </summary>
        public static void Create(string endpoint, string accept = "application/json", string authorizationKey = "", string baseUrlOverride = "", string bearerToken = "")
        {
            if (client == null) client = new HttpClient();
            
            client.DefaultRequestHeaders.Clear();
            if (authorizationKey != "")
                client.DefaultRequestHeaders.Add("SessionToken", authorizationKey); //dodajemy sessionToken

            if (bearerToken != "")
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", bearerToken); //dodajemy bearerToken
            
            if (baseUrlOverride == "")
                Address = baseUrl + endpoint;
            else
                Address = baseUrlOverride + endpoint;

            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue(accept));
        }
        //request handler co zwraca string i tuple bool string [code, resp-content]
        public static async System.Threading.Tasks.Task<(bool, string)> SendAsync(HttpMethod requestMethod, HttpContent body = null)
        {
            HttpResponseMessage response;

            if (requestMethod == HttpMethod.Post)
            {
                response = await client.PostAsync(Address, body);
            }
            else if (requestMethod == HttpMethod.Get)
            {
                response = await client.GetAsync(Address);
            }
            else
            {
                throw new NotSupportedException($"Metoda {requestMethod} nie jest obsługiwana.");
            }

            string responseContent = await response.Content.ReadAsStringAsync();
            return (response.IsSuccessStatusCode, responseContent);
        }
        //request handler do zwracania plików
        public static async System.Threading.Tasks.Task<System.IO.Stream> SendAsyncWithFileResponse(HttpMethod requestMethod, HttpContent body = null, string contentType = "application/json")
        {
            HttpResponseMessage response = null;
            if (body != null)
                body.Headers.ContentType = new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue(contentType);

            if (requestMethod.Method == HttpMethod.Post.Method)
            {
                response = await client.PostAsync(Address, body);
            }
            else if (requestMethod.Method == HttpMethod.Get.Method)
            {
                response = await client.GetAsync(Address);
            }

            if (response.IsSuccessStatusCode)
                return await response.Content.ReadAsStreamAsync();
            else
            {
                System.Windows.MessageBox.Show($"Bład podczas wysyłania zapytania\n Status: {response.StatusCode}\n Wiadomość: {await response.Content.ReadAsStringAsync()}");
                return null;
            }
        }
    }
}
