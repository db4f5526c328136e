/*
 * Signs in to KSeF with a KSeF token and checks the current session. Every request goes through
 * the shared static HttpRequest: Create prepares it, and SendAsync sends it and returns a success
 * flag with the reply text. Authorize fetches a challenge, picks the service's public key marked
 * for token encryption, encrypts the token with the challenge timestamp and posts it to open an
 * authentication operation. It then polls the status while it is 100 and, on 200, redeems the
 * authentication token for an access token. The challenge, the init reply and the redeem reply are
 * kept in properties the subclass also reads. Each request helper turns a failed request into null
 * or false, most of them after showing the reason.
 */
using ImportJPK;
using ImportJPK.DataModels;
using ImportJPK.DataModels.KSeF;
using ImportJPK.Windows;
using IntegratorKSeF.DataModels.KSeF2._0;
using IntegratorKSeF.DataModels.KSeF2._0.Invoices;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace IntegratorKSeF.DataModels.KSeF
{
    /// <summary>
    /// Base of the token flow; CertAuthorization reuses its challenge, redeem and HTTP setup and
    /// overrides Authorize.
    /// </summary>
    internal class KSeFAuthorizationv2
    {

        /// <summary>
        /// The KSeF token that GenerateSessionToken encrypts. The parameterless constructor leaves
        /// this initial value and the initial nip in place.
        /// </summary>
        readonly string token = "<KSEF_TOKEN>";
        public string nip = "1234567890";

        private readonly SerwerKsefType serwerKsefType;

        /// <summary>
        /// Holds the latest challenge, which each sign-in overwrites at its start.
        /// GenerateSessionToken and the certificate request read its challenge and timestamp.
        /// </summary>
        protected ChallengeData ChallengeObject { get; set; }
        /// <summary>
        /// The init reply; its reference number and authentication token feed the status check and
        /// the redeem.
        /// </summary>
        private InitTokenClass2 SessionObject { get; set; }


        /// <summary>
        /// Holds the whole redeem reply after a sign-in, or null when the redeem failed.
        /// </summary>
        public AuthOperationStatusResponse AuthOperationStatusResponse { get; set; }

        /// <summary>
        /// nip must not be null because dashes are stripped from it: 123-456-78-90 becomes
        /// 1234567890.
        /// </summary>
        public KSeFAuthorizationv2(string token, string nip, SerwerKsefType serwerKsefType)
        {
            this.nip = nip.Replace("-", "");
            this.token = token;
            this.serwerKsefType = serwerKsefType;

            // Replaces the shared static client and base URL, so the most recently constructed
            // instance decides where every later request goes. A server type not listed in the
            // switch leaves the previous base URL.
            HttpRequest.client = new HttpClient();
            switch (serwerKsefType)
            {
                case SerwerKsefType.Test:
                    HttpRequest.baseUrl = HttpRequest.KSeFUrls[SerwerKsefType.Test];
                    break;
                case SerwerKsefType.Demo:
                    HttpRequest.baseUrl = HttpRequest.KSeFUrls[SerwerKsefType.Demo];
                    break;
                case SerwerKsefType.Produkcja:
                    HttpRequest.baseUrl = HttpRequest.KSeFUrls[SerwerKsefType.Produkcja];
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Only replaces the client; the base URL, token and nip keep whatever values they already
        /// had.
        /// </summary>
        public KSeFAuthorizationv2()
        {
            HttpRequest.client = new HttpClient();
        }

        /// <summary>
        /// Runs the token flow up to validation without redeeming, and returns true only for status
        /// 200. Any exception is turned into false, for example when GetCerts fails or no
        /// encryption key is found.
        /// </summary>
        public async Task<bool> TestConnection()
        {
            try
            {
                ChallengeObject = await GenerateChallenge();
                Thread.Sleep(100);
                CertificateResponse cert = (await GetCerts()).Where(a => a.usage.Contains("KsefTokenEncryption")).FirstOrDefault();
                Thread.Sleep(100);
                SessionObject = await GenerateSessionToken(cert.certificate);
                Thread.Sleep(100);
                TokenStatusResponse tokenStatus = await TokenValidation(SessionObject.referenceNumber, SessionObject.authenticationToken.token);
                Thread.Sleep(100);
                if (tokenStatus != null && tokenStatus.status.code == 200)
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Encrypts the token with the challenge timestamp and the service's base64 public
        /// certificate, using the current time if there is no challenge. It then posts the result
        /// with the challenge and the NIP context. A failed request shows the reason and returns
        /// null.
        /// </summary>
        private async Task<InitTokenClass2> GenerateSessionToken(string cerBase64)
        {
            string encToken = global::KSeF.Tools.KSeFHelper.GetEncryptedToken2(token, ChallengeObject?.timestamp ?? DateTime.Now, cerBase64);

            AuthByTokenClass authByToken = new AuthByTokenClass()
            {
                Challenge = ChallengeObject?.challenge,
                ContextIdentifier = new ContextIdentifier2() { Value = Constants.ProcessLocaldata ? Constants.NorvanorNip : nip, Type = ContextIdentifierType.Nip },
                EncryptedToken = encToken
            };

            var content = Converter.ConvertObjectToJson(authByToken);

            var requestJson = await content.ReadAsStringAsync();
            HttpRequest.Create(Endpointsv2.InitTokenEndpoint, "application/json", "", "", "");


            string response = "";
            try
            {
                var resp = await HttpRequest.SendAsync(HttpMethod.Post, content);
                if (!resp.Item1)
                {
                    MessageWindow.Show(resp.Item2);
                    return null;
                }
                response = resp.Item2;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return null;
            }

            return JsonConvert.DeserializeObject<InitTokenClass2>(response);
        }

        /// <summary>
        /// Asks for the status of an authentication operation with its token as bearer. If
        /// cancellation arrives while the status is 100, that 100 status is returned, and Authorize
        /// treats it as a failure.
        /// </summary>
        private async Task<TokenStatusResponse> TokenValidation(string referenceNr, string token, CancellationToken cancelToken = default)
        {
            HttpRequest.Create(Endpointsv2.VerifyToken + "/" + referenceNr, "application/json", "", "", token);

            string response = "";
            try
            {
                var resp = await HttpRequest.SendAsync(HttpMethod.Get, null);
                if (!resp.Item1)
                {
                    MessageWindow.Show(resp.Item2);
                    return null;
                }
                response = resp.Item2;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return null;
            }

            TokenStatusResponse status = JsonConvert.DeserializeObject<TokenStatusResponse>(response);
            // Status 100 means authentication is still in progress, so the status is asked again a
            // second later, until it changes or the sign-in is cancelled.
            if (status?.status.code == 100 && !cancelToken.IsCancellationRequested)
            {
                await Task.Delay(1000);
                return await TokenValidation(referenceNr, token, cancelToken);
            }
            return status;
        }


        /// <summary>
        /// Posts the NIP context and returns the challenge with its timestamp. The NIP is the
        /// constant from Constants when Constants.ProcessLocaldata is set. A failed request or an
        /// exception shows the reason and gives null.
        /// </summary>
        public async Task<ChallengeData> GenerateChallenge()
        {
            ChallengeRequest requestContent = new ChallengeRequest { contextIdentifier = new ContextIdentifier { type = "Nip", identifier = Constants.ProcessLocaldata ? Constants.NorvanorNip : nip } };
            var content = Converter.ConvertObjectToJson(requestContent);
            HttpRequest.Create(Endpointsv2.ChallengeEndpoint, "application/json", "", "", "");


            string stringResponse = "";

            try
            {
                var resp = await HttpRequest.SendAsync(HttpMethod.Post, content);
                if (!resp.Item1)
                {

                    MessageWindow.Show(resp.Item2);
                    return null;
                }
                stringResponse = resp.Item2;
                return JsonConvert.DeserializeObject<ChallengeData>(stringResponse);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return null;
            }


        }

        /// <summary>
        /// Static because the public key list does not depend on the user; it shows the reason and
        /// returns null on any failure.
        /// </summary>
        public static async Task<List<CertificateResponse>> GetCerts()
        {
            HttpRequest.Create(Endpointsv2.GetCertificates, "application/json", "", "", "");


            string stringResponse = "";

            try
            {
                var resp = await HttpRequest.SendAsync(HttpMethod.Get, null);
                if (!resp.Item1)
                {

                    MessageWindow.Show(resp.Item2);
                    return null;
                }
                return JsonConvert.DeserializeObject<List<CertificateResponse>>(resp.Item2);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Redeems an authentication token, sent as bearer with no POST body, for the access token.
        /// A service error is shown, but an exception is only turned into null.
        /// </summary>
        public async Task<AuthOperationStatusResponse> GetTokenRedeem(string bearerToken)
        {
            HttpRequest.Create(Endpointsv2.GetTokenRedeem, "application/json", "", "", bearerToken);
            string stringResponse = "";


            try
            {
                var resp = await HttpRequest.SendAsync(HttpMethod.Post, null);
                if (!resp.Item1)
                {

                    MessageWindow.Show(resp.Item2);
                    return null;
                }

                stringResponse = resp.Item2;

                return JsonConvert.DeserializeObject<AuthOperationStatusResponse>(stringResponse);
            }
            catch (Exception e)
            {
                return null;
            }


        }


        /// <summary>
        /// Token-flow sign-in. It returns null on cancellation, an empty string when a step fails or
        /// validation is not 200, and the access token otherwise.
        /// </summary>
        public virtual async Task<string> Authorize(CancellationToken cancelToken)
        {

            ChallengeObject = await GenerateChallenge();
            // GenerateChallenge has already shown why there is no challenge.
            if (ChallengeObject == null)
                return "";

            Thread.Sleep(300);

            // Cancellation is checked after the challenge and while authentication is in
            // progress; the other steps cannot be interrupted.
            if (cancelToken.IsCancellationRequested)
            {
                MessageBox.Show("Proces został anulowany");
                return null;
            }

            // A failed GetCerts, no key marked for token encryption or a failed session init ends
            // the sign-in with an empty string.
            CertificateResponse cert = (await GetCerts())?.Where(a => a.usage.Contains("KsefTokenEncryption")).FirstOrDefault();
            if (cert == null)
                return "";

            Thread.Sleep(300);

            // The base64 text of the key found above is what encrypts the token.
            SessionObject = await GenerateSessionToken(cert.certificate);
            if (SessionObject == null)
                return "";

            Thread.Sleep(300);

            // Validation uses the authentication token from the init reply, not the user's KSeF
            // token, and receives cancelToken so the polling can stop.
            TokenStatusResponse tokenStatus = await TokenValidation(SessionObject.referenceNumber, SessionObject.authenticationToken.token, cancelToken);

            if (tokenStatus != null && tokenStatus.status.code == 200)
            {
                Thread.Sleep(300);
                AuthOperationStatusResponse = await GetTokenRedeem(SessionObject.authenticationToken.token);

                // A failed redeem gives an empty string.
                return AuthOperationStatusResponse?.AccessToken.Token ?? "";
            }
            return "";
        }


        /// <summary>
        /// Checks the sessions with MainWindow.SessionToken as bearer and returns true only when
        /// the item marked isCurrent has status 200. A failed request, a reply without a current
        /// item or any other exception gives false, and nothing is shown.
        /// </summary>
        public virtual async Task<bool> SessionIsActive()
        {

            HttpRequest.Create(Endpointsv2.SessionStatuses, "application/json", "", "", MainWindow.SessionToken);
            string stringResponse = "";


            try
            {
                var resp = await HttpRequest.SendAsync(HttpMethod.Get, null);
                if (!resp.Item1)
                {
                    return false;
                }


                stringResponse = resp.Item2;

                SessionInfo result = JsonConvert.DeserializeObject<SessionInfo>(stringResponse);
                if (result.items.Where(a => a.isCurrent).FirstOrDefault().status.code == 200)
                    return true;
                return false;
            }
            catch (Exception e)
            {
                return false;
            }
        }

    }


}
