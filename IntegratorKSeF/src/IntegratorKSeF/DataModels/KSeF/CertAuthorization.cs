/*
 * Signs in to KSeF with an X.509 certificate and a PKCS#8 private key in place of a KSeF token,
 * and reuses the challenge, redeem and shared HTTP setup of KSeFAuthorizationv2. Authorize first
 * stores a challenge in ChallengeObject and builds an authentication request XML around it. It
 * signs that XML with the certificate loaded from the stored paths and password, then posts it to
 * the XAdES endpoint. The reply's reference number and authentication token drive a status poll,
 * and a 200 status leads to redeeming that token for the access token.
 */
using ImportJPK.DataModels;
using ImportJPK.DataModels.KSeF;
using ImportJPK.Windows;
using IntegratorKSeF.DataModels.KSeF2._0;
using IntegratorKSeF.DataModels.KSeF2._0.Certificates;
using IntegratorKSeF.DataModels.KSeF2._0.RequestBuilding;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using static System.Net.Mime.MediaTypeNames;

namespace IntegratorKSeF.DataModels.KSeF
{
    /// <summary>
    /// Keeps only what is needed to load the certificate; the challenge, redeem and HTTP plumbing
    /// come from the base class, and only Authorize is replaced.
    /// </summary>
    internal class CertAuthorization : KSeFAuthorizationv2
    {
        /// <summary>
        /// The certificate file, its PKCS#8 key file and the key password are read again on every
        /// load, because each method creates a new CertificateLoader; a change to the files takes
        /// effect on the next call.
        /// </summary>
        private readonly string certPath;
        private readonly string keyPath;
        private readonly string keyPassword;

        /// <summary>
        /// Passes null as the base token, which only the token flow's GenerateSessionToken uses.
        /// The base constructor strips dashes from userNip and points the shared HTTP client at the
        /// chosen server.
        /// </summary>
        public CertAuthorization(string userNip, string certPath, string keyPath, string keyPassword, SerwerKsefType serwerKsefType) : base(null, userNip, serwerKsefType)
        {
            this.certPath = certPath;
            this.keyPath = keyPath;
            this.keyPassword = keyPassword;
        }


        /// <summary>
        /// Loads a fresh certificate with its private key on each call, and any loading error
        /// propagates to the caller.
        /// </summary>
        public X509Certificate2 GetCertificate()
        {
            CertificateLoader certificateLoader = new CertificateLoader();
            return certificateLoader.LoadCertificateWithPkcs8(certPath, keyPath, keyPassword);
        }
        /// <summary>
        /// Builds the unsigned request XML from the challenge in ChallengeObject, so
        /// GenerateChallenge must run first; without it the challenge is null. The context NIP
        /// follows the same choice as GenerateChallenge: the user's nip, or the constant from
        /// Constants when Constants.ProcessLocaldata is set. The subject is identified by the
        /// certificate subject.
        /// </summary>
        private string CreateCertXmlRequest()
        {
            try
            {
                IAuthTokenRequestBuilder obj = AuthTokenRequestBuilder.Create();
                IAuthTokenRequestBuilderReady builder = obj
                    .WithChallenge(ChallengeObject?.challenge)
                    .WithContext(AuthenticationTokenContextIdentifierType.Nip, Constants.ProcessLocaldata ? Constants.NorvanorNip : nip)
                    .WithIdentifierType(AuthenticationTokenSubjectIdentifierTypeEnum.CertificateSubject);
                AuthenticationTokenRequest request = builder.Build();

                return AuthenticationTokenRequestSerializer.SerializeToXmlString(request);
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns true when the certificate and key load, and it never returns false. A PEM
        /// parsing error and a CryptographicException are turned into plain Exceptions with
        /// messages for the user, and any other error is rethrown unchanged.
        /// </summary>
        public bool IsCertValid()
        {
            try
            {
                CertificateLoader certificateLoader = new CertificateLoader();
                X509Certificate2 certificate = certificateLoader.LoadCertificateWithPkcs8(certPath, keyPath, keyPassword);

                return true;
            }
            catch (Org.BouncyCastle.OpenSsl.PemException e)
            {
                throw new Exception("Nie można załadować certyfikatu. Hasło lub klucz prywatny są nie poprawne");
            }
            catch (CryptographicException e)
            {
                throw new Exception("Nie można załadować certyfikatu. Certyfikat ma nie poprawną strukturę");
            }
            catch (Exception e)
            {
                throw;
            }
        }
        /// <summary>
        /// Signs the exact XML passed in, so the document must not change after this step;
        /// Authorize posts the returned text as it is.
        /// </summary>
        private string CreateSignedXmlRequest(string unSignedDocument)
        {
            try
            {
                CertificateLoader certificateLoader = new CertificateLoader();
                X509Certificate2 certificate = certificateLoader.LoadCertificateWithPkcs8(certPath, keyPath, keyPassword);

                return SignatureService.Sign(unSignedDocument, certificate);
            }
            catch (Exception e)
            {
                throw;
            }
        }
        /// <summary>
        /// Asks for the status of the authentication operation by its reference number, with the
        /// authentication token from the XAdES reply as bearer, and returns the raw JSON.
        /// </summary>
        private async Task<string> VerifyCert(string referenceNumber, string bearerToken)
        {
            HttpRequest.Create(Endpointsv2.VerifyToken + "/" + referenceNumber, "application/json", "", "", bearerToken);

            string response = "";
            try
            {
                var resp = await HttpRequest.SendAsync(HttpMethod.Get, null);
                // A failed poll throws with the service's text, which Authorize shows.
                if (!resp.Item1)
                    throw new Exception(resp.Item2);
                response = resp.Item2;
            }
            catch (Exception e)
            {
                throw;
            }

            return response;
        }


        /// <summary>
        /// Returns the access token, or null on any failure, cancellation or running out of tries;
        /// the base token flow instead returns an empty string when a step fails.
        /// </summary>
        public async override Task<string> Authorize(System.Threading.CancellationToken cancelToken)
        {
            string respStr = "";
            try

            {

                ChallengeObject = await GenerateChallenge();
                if (ChallengeObject == null)
                {
                    MessageWindow.Show("Nie można wygenerować challenge");
                    return null;
                }

                string unSignedDocument = CreateCertXmlRequest();
                // The signature covers the XML built from the challenge just stored, so these two
                // steps must follow GenerateChallenge in this order.
                var signedDocument = CreateSignedXmlRequest(unSignedDocument);


                // No bearer token is set because none exists yet; the body is the signed XML sent
                // as application/xml.
                HttpRequest.Create(Endpointsv2.CertificateXAdESAuth + "?verifyCertificateChain=false", "application/json", "", "", "");

                var SendData = new StringContent(signedDocument, Encoding.UTF8, "application/xml");
                var resp1 = await HttpRequest.SendAsync(HttpMethod.Post, SendData);
                if (!resp1.Item1)
                {
                    MessageWindow.Show(resp1.Item2);
                    return null;
                }
                respStr = resp1.Item2;

                // The reply gives the reference number used for polling and the authentication
                // token, which serves as the polling bearer and is also the token that gets
                // redeemed.
                InitTokenClass2 initTokenObj = JsonConvert.DeserializeObject<InitTokenClass2>(respStr);
                CertificateValidationResponse certificateValidationResponseObj = null;
                // Counts down only on an unrecognised status; codes 100, 0 or a null response keep
                // the loop running regardless of the count, until the process is cancelled.
                int tryCount = 4;
                // Worked example: if every poll returns an unrecognised status such as 250, the
                // condition lowers tryCount to 3, 2, 1 and then 0. That gives four polls about
                // five seconds apart before the loop ends.
                do
                {
                    string respCertVerStr = await VerifyCert(initTokenObj.referenceNumber, initTokenObj.authenticationToken.token);
                    certificateValidationResponseObj = JsonConvert.DeserializeObject<CertificateValidationResponse>(respCertVerStr);
                    // 415 is tested before the general over-300 branch because 415 also exceeds
                    // 300; in the other order it would only get the generic message.
                    if (certificateValidationResponseObj.status.code == 415)
                    {
                        MessageWindow.Show("Brak uprawnień", $"Bład 415: Brak uprawnień dostępu do faktur dla podmiotu {nip} – sprawdź nadane uprawnienia w KSeF dla certyfikatu lub skontaktuj się z administratorem systemu KSeF.");
                        return null;
                    }
                    else if (certificateValidationResponseObj.status.code > 300)
                    {
                        MessageWindow.Show("Błąd", $"Weryfikacja certyfikatu zakończyła się niepowodzeniem. Kod błędu: {certificateValidationResponseObj.status.code}, opis: {certificateValidationResponseObj.status.description}", MessageBoxType.Error);
                        return null;
                    }
                    else if (certificateValidationResponseObj.status.code == 200)
                    {
                        // A 200 status means the certificate sign-in succeeded. The same
                        // authentication token is redeemed, and a failed redeem makes the result
                        // null.
                        AuthOperationStatusResponse = await GetTokenRedeem(initTokenObj.authenticationToken.token);

                        return AuthOperationStatusResponse?.AccessToken.Token;
                    }
                    else
                    {
                        // Every other code waits five seconds before the next poll: 100, 0, codes
                        // below 200 and codes from 201 to 300.
                        await Task.Delay(5000);
                    }
                }
                while ((certificateValidationResponseObj?.status?.code == 100 || certificateValidationResponseObj?.status?.code == 0 || certificateValidationResponseObj == null || --tryCount > 0) && !cancelToken.IsCancellationRequested);
            }
            catch (Exception ex)
            {
                // Errors from any step end up here, including a failed poll thrown by VerifyCert
                // or an unreadable reply. The message is shown and the sign-in ends with null.
                MessageWindow.Show("Błąd", "Wystąpił błąd: " + ex.Message, MessageBoxType.Error);
                return null;
            }

            // Reached only when the loop ends without a 200 or an error (cancelled or out of
            // tries), so there is no access token.
            return null;
        }

    }
}
