/*
 * Performs KSeF authorization calls for one NIP and token, using the static HttpRequest helper.
 * GenerateChallenge posts the NIP as an "onip" context identifier and deserializes the reply into
 * ChallengeData. SessionIsActive asks the session status endpoint using the session token held by
 * MainWindow. Failures come back as null or false instead of exceptions, and a non-success
 * challenge response is shown to the user.
 */
using System;
using System.Net.Http;
using System.Net;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Runtime.ExceptionServices;
using ImportJPK.Tools;
using ImportJPK.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ImportJPK.DataModels.KSeF
{
    class KSeFAuthorization
    {
        private ChallengeData ChallengeObject { get; set; }
        private InitTokenClass SessionObject { get; set; }

        private readonly string token = "YOUR_KSEF_TOKEN";
        private string nip = "0000000000";

        /// <summary>
        /// Both constructors replace the shared static client, so creating an instance drops
        /// headers set on the previous client.
        /// </summary>
        public KSeFAuthorization(string token, string nip)
        {
            this.nip = nip;
            this.token = token;
            HttpRequest.client = new HttpClient();
        }
        public KSeFAuthorization()
        {
            HttpRequest.client = new HttpClient();
        }

        public static async Task<bool> TestConnection()
        {
            HttpRequest.Create(Endpoints.ChallengeEndpoint);
            return true;
        }
        /// <summary>
        /// The body is serialized before Create. Create resets all headers, so no session or bearer
        /// token accompanies the challenge. The method returns null on an error status, after
        /// showing the body, and on any exception such as a network or JSON failure.
        /// </summary>
        public async Task<ChallengeData> GenerateChallenge()
        {
            var requestContent = new ChallengeRequest
            {
                contextIdentifier = new ContextIdentifier
                {
                    type = "onip",
                    identifier = nip
                }
            };
           
            var content = Converter.ConvertObjectToJson(requestContent);
            HttpRequest.Create(Endpoints.ChallengeEndpoint);
            try
            {
                var resp = await HttpRequest.SendAsync(HttpMethod.Post, content);
                if (!resp.Item1)
                {
                    MessageWindow.Show(resp.Item2);
                    return null;
                }
                return Newtonsoft.Json.JsonConvert.DeserializeObject<ChallengeData>(resp.Item2);
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Create attaches the session token header, but the GET goes straight to baseUrl plus the
        /// endpoint and ignores Address. Only status 200 counts as active, so other success codes,
        /// error codes and exceptions all return false.
        /// </summary>
        public async Task<bool> SessionIsActive()
        {
            try
            {
                HttpRequest.Create(Endpoints.SessionAsyncStatus,
                        authorizationKey: MainWindow.SessionToken);
                var result = await HttpRequest.client.GetAsync(HttpRequest.baseUrl + Endpoints.SessionAsyncStatus);
                if (result.StatusCode == HttpStatusCode.OK)
                    return true;
                else return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
    }
}
