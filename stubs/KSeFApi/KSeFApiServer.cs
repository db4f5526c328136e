// Stand-in for the KSeF 2.0 API (api[-test|-demo].ksef.mf.gov.pl): the endpoints the program calls, on 127.0.0.1.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;

namespace KSeFApi
{
    /// <summary>
    /// A KSeF 2.0 server for one subject (Nip) with one valid KSeF token (Token). It publishes its
    /// own RSA certificate, checks the encrypted token and XAdES-signed requests, issues tokens,
    /// and exports the invoices given with AddInvoice as an AES-256-CBC encrypted zip.
    /// </summary>
    public class KSeFApiServer : IDisposable
    {
        const string AuthNs = "http://ksef.mf.gov.pl/auth/token/2.0";
        const string XadesNs = "http://uri.etsi.org/01903/v1.3.2#";
        const string EcdsaSha256Url = "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha256";

        public string Url { get; }
        public string Nip { get; set; }
        public string Token { get; set; }
        /// <summary>How many status queries of each sign-in are answered with 100 (in progress) first.</summary>
        public int InProgressPolls { get; set; }
        /// <summary>A path answered with 500, as when the service fails.</summary>
        public string RefusedPath { get; set; }

        HttpListener listener;
        readonly AsymmetricCipherKeyPair keyPair;
        readonly Org.BouncyCastle.X509.X509Certificate certificate;
        /// <summary>
        /// Challenges are removed on first use but never expire in this stub, while the service
        /// accepts a challenge only for a limited time.
        /// </summary>
        readonly ConcurrentDictionary<string, DateTimeOffset> challenges = new ConcurrentDictionary<string, DateTimeOffset>();
        readonly ConcurrentDictionary<string, string> challengeNips = new ConcurrentDictionary<string, string>();
        readonly ConcurrentDictionary<string, AuthOperation> operations = new ConcurrentDictionary<string, AuthOperation>();
        readonly ConcurrentDictionary<string, AuthOperation> sessions = new ConcurrentDictionary<string, AuthOperation>();
        readonly ConcurrentDictionary<string, byte[]> parts = new ConcurrentDictionary<string, byte[]>();
        readonly ConcurrentDictionary<string, (string PartId, int Count, long Size)> exports = new ConcurrentDictionary<string, (string, int, long)>();
        readonly List<(string KsefNumber, string Xml)> invoices = new List<(string, string)>();

        class AuthOperation
        {
            public string ReferenceNumber, AuthenticationToken, AccessToken, Nip, Method, Description;
            public int Code, Polls;
            public bool Redeemed;
            public DateTime StartDate;
        }

        static KSeFApiServer()
        {
            CryptoConfig.AddAlgorithm(typeof(EcdsaSha256Description), EcdsaSha256Url);
        }

        public KSeFApiServer()
        {
            RsaKeyPairGenerator generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            keyPair = generator.GenerateKeyPair();
            X509V3CertificateGenerator certGenerator = new X509V3CertificateGenerator();
            X509Name name = new X509Name("CN=KSeF stand-in, O=127.0.0.1");
            certGenerator.SetSerialNumber(BigInteger.ProbablePrime(64, new Random()));
            certGenerator.SetIssuerDN(name);
            certGenerator.SetSubjectDN(name);
            certGenerator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            certGenerator.SetNotAfter(DateTime.UtcNow.AddYears(1));
            certGenerator.SetPublicKey(keyPair.Public);
            certificate = certGenerator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", keyPair.Private));

            // Another server of the tests (e.g. a passive FTP port) may take the probed port
            // before the listener starts: then probe another one.
            for (int attempt = 1; ; attempt++)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = "http://127.0.0.1:" + port;
                listener = new HttpListener();
                listener.Prefixes.Add(Url + "/");
                try { listener.Start(); break; }
                catch (Exception e) when ((e is HttpListenerException || e is SocketException) && attempt < 5) { }
            }
            Task.Run(Loop);
        }

        /// <summary>Adds an FA invoice XML, served to its seller (Podmiot1) and buyer (Podmiot2).</summary>
        public void AddInvoice(string ksefNumber, string xml)
        {
            lock (invoices) invoices.Add((ksefNumber, xml));
        }

        /// <summary>Adds one export part, served by the older API's fetch path (FactureInitializer.FetchAsyncFacture).</summary>
        public void AddPart(string partReferenceNumber, byte[] data)
        {
            parts[partReferenceNumber] = data;
        }

        public void Dispose()
        {
            listener.Close();
        }

        async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch { return; }
                _ = Task.Run(() => Handle(context));
            }
        }

        void Handle(HttpListenerContext context)
        {
            int code;
            object response;
            try
            {
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string auth = context.Request.Headers["Authorization"];
                string bearer = auth != null && auth.StartsWith("Bearer ") ? auth.Substring(7) : null;
                (code, response) = Route(context.Request.HttpMethod, context.Request.Url.AbsolutePath, body, bearer);
            }
            catch (Exception e)
            {
                (code, response) = Error(500, e.Message);
            }
            byte[] bytes = response as byte[] ?? Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(response));
            context.Response.StatusCode = code;
            context.Response.ContentType = response is byte[] ? "application/octet-stream" : "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        static (int, object) Error(int code, string description)
        {
            // exceptionCode repeats the HTTP status in this stub; the service puts its own numeric
            // error codes in this field.
            return (code, new { exception = new { exceptionDetailList = new[] { new { exceptionCode = code, exceptionDescription = description } } } });
        }

        (int, object) Route(string method, string path, string body, string bearer)
        {
            if (path == RefusedPath)
                return Error(500, "Usługa chwilowo niedostępna");
            if (method == "POST" && path == "/v2/auth/challenge")
                return Challenge(JObject.Parse(body));
            if (method == "GET" && path == "/v2/security/public-key-certificates")
            {
                string cert = Convert.ToBase64String(certificate.GetEncoded());
                return (200, new[] { "KsefTokenEncryption", "SymmetricKeyEncryption" }.Select(usage => new
                {
                    certificate = cert,
                    validFrom = certificate.NotBefore,
                    validTo = certificate.NotAfter,
                    usage = new[] { usage }
                }).ToArray());
            }
            if (method == "POST" && path == "/v2/auth/ksef-token")
                return KsefToken(JObject.Parse(body));
            if (method == "POST" && path == "/v2/auth/xades-signature")
                return XadesSignature(body);
            if (method == "GET" && path == "/v2/auth/sessions")
            {
                if (bearer == null || !sessions.TryGetValue(bearer, out AuthOperation session))
                    return Error(401, "Brak autoryzacji");
                // continuationToken is always null, so this list is never paged here, unlike the
                // service.
                return (200, new
                {
                    continuationToken = (string)null,
                    items = sessions.Values.Where(s => s.Nip == session.Nip).Select(s => new
                    {
                        referenceNumber = s.ReferenceNumber,
                        isCurrent = s == session,
                        startDate = s.StartDate,
                        authenticationMethod = s.Method,
                        status = new { code = s.Code, description = s.Description },
                        isTokenRedeemed = s.Redeemed,
                        refreshTokenValidUntil = s.StartDate.AddDays(7)
                    }).ToArray()
                });
            }
            // Access tokens are never checked for expiry in this stub. The refresh token it
            // returns has no endpoint here, so a refresh call gets 404, while the service offers
            // token refresh.
            if (method == "POST" && path == "/v2/auth/token/redeem")
            {
                AuthOperation operation = operations.Values.FirstOrDefault(o => o.AuthenticationToken == bearer);
                if (operation == null || operation.Code != 200 || operation.Redeemed)
                    return Error(400, "Token uwierzytelniający nie może zostać wykorzystany");
                operation.Redeemed = true;
                operation.AccessToken = "access-" + Guid.NewGuid().ToString("N");
                sessions[operation.AccessToken] = operation;
                return (200, new
                {
                    accessToken = new { token = operation.AccessToken, validUntil = DateTime.UtcNow.AddMinutes(15) },
                    refreshToken = new { token = "refresh-" + Guid.NewGuid().ToString("N"), validUntil = DateTime.UtcNow.AddDays(7) }
                });
            }
            if (method == "GET" && path.StartsWith("/v2/auth/"))
            {
                if (!operations.TryGetValue(path.Substring("/v2/auth/".Length), out AuthOperation operation) || operation.AuthenticationToken != bearer)
                    return Error(401, "Brak autoryzacji");
                return (200, new
                {
                    startDate = operation.StartDate,
                    authenticationMethod = operation.Method,
                    status = operation.Polls++ < InProgressPolls ? new { code = 100, description = "Uwierzytelnianie w toku" } : new { code = operation.Code, description = operation.Description },
                    isTokenRedeemed = operation.Redeemed
                });
            }
            if (method == "POST" && path == "/v2/invoices/exports")
            {
                if (bearer == null || !sessions.TryGetValue(bearer, out AuthOperation session))
                    return Error(401, "Brak autoryzacji");
                return Export(session.Nip, JObject.Parse(body));
            }
            if (method == "GET" && path.StartsWith("/v2/invoices/exports/"))
            {
                if (bearer == null || !sessions.ContainsKey(bearer))
                    return Error(401, "Brak autoryzacji");
                if (!exports.TryGetValue(path.Substring("/v2/invoices/exports/".Length), out var export))
                    return Error(404, "Nie znaleziono eksportu");
                // The export is reported finished at once, as a single part that is never
                // truncated. The service can answer in progress (status 100) first and may split
                // or truncate large packages.
                return (200, new
                {
                    status = new { code = 200, description = "Eksport zakończony sukcesem" },
                    completedDate = DateTimeOffset.UtcNow,
                    package = new
                    {
                        invoiceCount = export.Count,
                        size = export.Size,
                        parts = new[] { new { ordinalNumber = 1, partName = export.PartId + ".zip.aes", method = "GET", url = Url + "/parts/" + export.PartId, partSize = export.Size, encryptedPartSize = parts[export.PartId].Length, expirationDate = DateTimeOffset.UtcNow.AddHours(1) } },
                        isTruncated = false
                    }
                });
            }
            if (method == "GET" && path.StartsWith("/parts/") && parts.TryGetValue(path.Substring("/parts/".Length), out byte[] part))
                return (200, part);
            if (method == "GET" && path.StartsWith("/api/online/Query/Invoice/Async/Fetch/") && parts.TryGetValue(path.Substring(path.LastIndexOf('/') + 1), out byte[] fetched))
                return (200, fetched);
            return Error(404, "Nieznany adres " + method + " " + path);
        }

        (int, object) Challenge(JObject request)
        {
            string challenge = DateTime.UtcNow.ToString("yyyyMMdd") + "-CR-" + Guid.NewGuid().ToString("N").Substring(0, 20).ToUpperInvariant().Insert(10, "-") + "-" + Guid.NewGuid().ToString("N").Substring(0, 2).ToUpperInvariant();
            DateTimeOffset timestamp = DateTimeOffset.FromUnixTimeMilliseconds(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            challenges[challenge] = timestamp;
            challengeNips[challenge] = (string)request["contextIdentifier"]?["identifier"];
            return (200, new { challenge, timestamp = timestamp.ToString("yyyy-MM-ddTHH:mm:ss.fffzzz"), timestampMs = timestamp.ToUnixTimeMilliseconds() });
        }

        /// <summary>The token is "token|challenge time in Unix ms", RSA-OAEP-SHA256 with our key.</summary>
        (int, object) KsefToken(JObject request)
        {
            string challenge = (string)request["Challenge"];
            string nip = (string)request["ContextIdentifier"]?["Value"];
            if (challenge == null || !challenges.TryRemove(challenge, out DateTimeOffset timestamp) || challengeNips[challenge] != nip)
                return Error(400, "Nieprawidłowe wyzwanie autoryzacyjne");
            string plain;
            try { plain = Encoding.UTF8.GetString(Decrypt(Convert.FromBase64String((string)request["EncryptedToken"]))); }
            catch (Exception) { plain = ""; }
            int bar = plain.LastIndexOf('|');
            bool valid = bar > 0 && plain.Substring(0, bar) == Token && plain.Substring(bar + 1) == timestamp.ToUnixTimeMilliseconds().ToString() && nip == Nip;
            return Started("Token", nip, valid ? 200 : 450, valid ? "Uwierzytelnianie zakończone sukcesem" : "Uwierzytelnianie zakończone niepowodzeniem z powodu błędnego tokenu");
        }

        /// <summary>Checks the enveloped XAdES signature, the challenge and that the certificate subject carries the NIP.</summary>
        (int, object) XadesSignature(string body)
        {
            XmlDocument document = new XmlDocument { PreserveWhitespace = true };
            document.LoadXml(body);
            XmlNamespaceManager ns = new XmlNamespaceManager(document.NameTable);
            ns.AddNamespace("a", AuthNs);
            ns.AddNamespace("ds", SignedXml.XmlDsigNamespaceUrl);
            ns.AddNamespace("xades", XadesNs);
            string challenge = document.SelectSingleNode("/a:AuthTokenRequest/a:Challenge", ns)?.InnerText;
            string nip = document.SelectSingleNode("/a:AuthTokenRequest/a:ContextIdentifier/a:Nip", ns)?.InnerText;
            if (challenge == null || !challenges.TryRemove(challenge, out _) || challengeNips[challenge] != nip)
                return Error(400, "Nieprawidłowe wyzwanie autoryzacyjne");

            XmlElement signature = (XmlElement)document.SelectSingleNode("/a:AuthTokenRequest/ds:Signature", ns);
            if (signature == null)
                return Error(400, "Brak podpisu");
            var cert = new X509Certificate2(Convert.FromBase64String(signature.SelectSingleNode("ds:KeyInfo/ds:X509Data/ds:X509Certificate", ns).InnerText));
            SignedXml signedXml = new SignedXml(document);
            signedXml.LoadXml(signature);
            AsymmetricAlgorithm key = (AsymmetricAlgorithm)cert.GetRSAPublicKey() ?? cert.GetECDsaPublicKey();
            string certDigest;
            using (SHA256 sha = SHA256.Create())
                certDigest = Convert.ToBase64String(sha.ComputeHash(cert.RawData));
            // Any certificate passes if the signature verifies, and access is granted if the
            // subject contains the NIP. The service also requires the certificate to come from a
            // trusted issuer, such as a qualified or KSeF certificate.
            bool valid = signedXml.CheckSignature(key)
                && signedXml.SignedInfo.References.Cast<Reference>().Any(r => r.Uri == "")
                && signedXml.SignedInfo.References.Cast<Reference>().Any(r => r.Type == "http://uri.etsi.org/01903#SignedProperties")
                && signature.SelectSingleNode(".//xades:SigningCertificate/xades:Cert/xades:CertDigest/ds:DigestValue", ns)?.InnerText == certDigest;
            if (!valid)
                return Started("QualifiedSignature", nip, 460, "Uwierzytelnianie zakończone niepowodzeniem z powodu błędu certyfikatu");
            bool permitted = nip == Nip && cert.Subject.Contains(nip);
            return Started("QualifiedSignature", nip, permitted ? 200 : 415, permitted ? "Uwierzytelnianie zakończone sukcesem" : "Uwierzytelnianie zakończone niepowodzeniem z powodu braku przypisanych uprawnień");
        }

        (int, object) Started(string method, string nip, int code, string description)
        {
            AuthOperation operation = new AuthOperation
            {
                ReferenceNumber = DateTime.UtcNow.ToString("yyyyMMdd") + "-AU-" + Guid.NewGuid().ToString("N").Substring(0, 20).ToUpperInvariant(),
                AuthenticationToken = "auth-" + Guid.NewGuid().ToString("N"),
                Nip = nip,
                Method = method,
                Code = code,
                Description = description,
                StartDate = DateTime.UtcNow
            };
            operations[operation.ReferenceNumber] = operation;
            return (202, new
            {
                referenceNumber = operation.ReferenceNumber,
                authenticationToken = new { token = operation.AuthenticationToken, validUntil = DateTime.UtcNow.AddMinutes(15) }
            });
        }

        /// <summary>Zips the matching invoices and encrypts the zip with the AES key the client sent.</summary>
        (int, object) Export(string nip, JObject request)
        {
            byte[] key = Decrypt(Convert.FromBase64String((string)request["Encryption"]["EncryptedSymmetricKey"]));
            byte[] iv = Convert.FromBase64String((string)request["Encryption"]["InitializationVector"]);
            JToken filters = request["Filters"];
            string party = (string)filters["SubjectType"] == "Subject1" ? "Podmiot1" : "Podmiot2";
            DateTime from = DateTime.Parse((string)filters["DateRange"]["From"], CultureInfo.InvariantCulture).Date;
            DateTime to = filters["DateRange"]["To"] == null ? DateTime.MaxValue : DateTime.Parse((string)filters["DateRange"]["To"], CultureInfo.InvariantCulture);

            List<(string KsefNumber, string Xml)> selected;
            lock (invoices)
                selected = invoices.Where(i =>
                {
                    XElement fa = XElement.Parse(i.Xml);
                    string partyNip = fa.Elements().FirstOrDefault(e => e.Name.LocalName == party)?.Descendants().FirstOrDefault(e => e.Name.LocalName == "NIP")?.Value;
                    DateTime issue = DateTime.Parse(fa.Descendants().First(e => e.Name.LocalName == "P_1").Value, CultureInfo.InvariantCulture);
                    return partyNip == nip && issue >= from && issue <= to;
                }).ToList();

            byte[] zip;
            using (MemoryStream stream = new MemoryStream())
            {
                using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
                    foreach (var invoice in selected)
                        using (StreamWriter writer = new StreamWriter(archive.CreateEntry(invoice.KsefNumber + ".xml").Open(), new UTF8Encoding(false)))
                            writer.Write(invoice.Xml);
                zip = stream.ToArray();
            }
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                string partId = Guid.NewGuid().ToString("N");
                using (ICryptoTransform encryptor = aes.CreateEncryptor(key, iv))
                    parts[partId] = encryptor.TransformFinalBlock(zip, 0, zip.Length);
                string referenceNumber = DateTime.UtcNow.ToString("yyyyMMdd") + "-EX-" + partId.Substring(0, 20).ToUpperInvariant();
                exports[referenceNumber] = (partId, selected.Count, zip.Length);
                return (201, new { referenceNumber });
            }
        }

        byte[] Decrypt(byte[] data)
        {
            OaepEncoding cipher = new OaepEncoding(new RsaEngine(), new Sha256Digest());
            cipher.Init(false, keyPair.Private);
            return cipher.ProcessBlock(data, 0, data.Length);
        }

        /// <summary>ECDSA with SHA-256 for SignedXml (r||s signature).</summary>
        public class EcdsaSha256Description : SignatureDescription
        {
            public EcdsaSha256Description()
            {
                KeyAlgorithm = typeof(ECDsa).AssemblyQualifiedName;
                DigestAlgorithm = typeof(SHA256Managed).AssemblyQualifiedName;
            }
            public override HashAlgorithm CreateDigest() => SHA256.Create();
            public override AsymmetricSignatureDeformatter CreateDeformatter(AsymmetricAlgorithm key) => new Deformatter { Key = (ECDsa)key };
            public override AsymmetricSignatureFormatter CreateFormatter(AsymmetricAlgorithm key) => throw new NotSupportedException();

            class Deformatter : AsymmetricSignatureDeformatter
            {
                public ECDsa Key;
                public override void SetKey(AsymmetricAlgorithm key) => Key = (ECDsa)key;
                public override void SetHashAlgorithm(string strName) { }
                public override bool VerifySignature(byte[] rgbHash, byte[] rgbSignature) => Key.VerifyHash(rgbHash, rgbSignature);
            }
        }
    }
}
