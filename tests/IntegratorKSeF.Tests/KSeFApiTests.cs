/*
 * Runs the KSeF client code against an in-process KSeFApiServer. It covers token sign-in with
 * status polling and failure at each step, certificate sign-in, export and download of encrypted
 * purchase invoices, and joining downloaded parts into one file. The constructor points the static
 * Test server URL at this instance's server and clears the static session token. Dispose stops the
 * server and deletes the temp folder. xUnit creates a new instance for each test, so every test
 * gets its own server and folder.
 */
using ImportJPK;
using ImportJPK.DataModels;
using ImportJPK.DataModels.KSeF;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using IntegratorKSeF.DataModels.KSeF;
using IntegratorKSeF.DataModels.KSeF2._0;
using IntegratorKSeF.DataModels.KSeF2._0.Cryptography;
using IntegratorKSeF.DataModels.KSeF2._0.Invoices;
using KSeF.Helpers;
using KSeFApi;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace IntegratorKSeF.Tests
{
    public class KSeFApiTests : IDisposable
    {
        const string Nip = "7010002137";
        /// <summary>
        /// The fake server accepts only this token for the NIP above; adding one character makes it
        /// a wrong token.
        /// </summary>
        const string Token = "20251010-EC-1A2B3C4D5E-6F7A8B9C0D-AB|nip-7010002137|0123456789abcdef";
        const string KeyPassword = "haslo-klucza";

        /// <summary>
        /// The server is set up with the NIP and token it will accept.
        /// </summary>
        readonly KSeFApiServer server = new KSeFApiServer { Nip = Nip, Token = Token };
        readonly string folder = Path.Combine(Path.GetTempPath(), "ksef-" + Guid.NewGuid().ToString("N"));

        public KSeFApiTests()
        {
            Directory.CreateDirectory(folder);
            // KSeFUrls is static, so every client created for the Test server reaches this
            // instance's server.
            HttpRequest.KSeFUrls[SerwerKsefType.Test] = server.Url;
            // Clearing the shared session token stops a token left by another test from counting
            // as active.
            MainWindow.SessionToken = null;
        }

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(folder, true);
        }

        [Fact]
        public async Task TokenSignInGivesAccessTokenAndWrongTokenIsRefused()
        {
            // Authorize accepts the NIP written with dashes.
            var auth = new KSeFAuthorizationv2(Token, "701-000-21-37", SerwerKsefType.Test);
            string accessToken = await auth.Authorize(CancellationToken.None);

            // Access tokens issued by the fake server start with "access-".
            Assert.StartsWith("access-", accessToken);
            MainWindow.SessionToken = accessToken;
            // SessionIsActive checks the static MainWindow.SessionToken, so an unknown token reads
            // as inactive.
            Assert.True(await auth.SessionIsActive());
            MainWindow.SessionToken = "access-nieznany";
            Assert.False(await auth.SessionIsActive());

            var wrong = new KSeFAuthorizationv2(Token + "x", Nip, SerwerKsefType.Test);
            // A refused sign-in returns an empty string instead of throwing, and TestConnection
            // reports false.
            Assert.Equal("", await wrong.Authorize(CancellationToken.None));
            Assert.False(await wrong.TestConnection());
            Assert.True(await new KSeFAuthorizationv2(Token, Nip, SerwerKsefType.Test).TestConnection());
        }

        [Fact]
        public async Task TokenSignInWaitsWhileInProgressAndEndsEmptyWhenAStepFails()
        {
            // The server answers one status poll with "in progress" before it reports success, so
            // Authorize has to poll again.
            server.InProgressPolls = 1;
            Assert.StartsWith("access-", await new KSeFAuthorizationv2(Token, Nip, SerwerKsefType.Test).Authorize(CancellationToken.None));
            Assert.True(await new KSeFAuthorizationv2(Token, Nip, SerwerKsefType.Test).TestConnection());

            server.InProgressPolls = 0;
            // Each sign-in step is refused in turn: fetching the public key certificates, sending
            // the token, and redeeming it. Any single failure makes Authorize return an empty
            // string.
            foreach (string path in new[] { "/v2/security/public-key-certificates", "/v2/auth/ksef-token", "/v2/auth/token/redeem" })
            {
                server.RefusedPath = path;
                Assert.Equal("", await new KSeFAuthorizationv2(Token, Nip, SerwerKsefType.Test).Authorize(CancellationToken.None));
            }
        }

        // Mono has no ECDsa (ECDsa.Create throws NotImplementedException), so only an RSA key here.
        [Fact]
        public async Task CertificateSignInWithXadesSignedRequest()
        {
            (string certPath, string keyPath) = MakeCertificate("CN=Jan Testowy, SERIALNUMBER=TINPL-" + Nip);
            // The certificate, the encrypted key and the key password are passed in as files and
            // text. The password must be the one used in MakeCertificateOnce.
            var auth = new CertAuthorization(Nip, certPath, keyPath, KeyPassword, SerwerKsefType.Test);

            // The new certificate became valid a day earlier, so it passes the validity check.
            Assert.True(auth.IsCertValid());
            Assert.StartsWith("access-", await auth.Authorize(CancellationToken.None));
        }

        [Fact]
        public async Task PurchaseInvoicesOfDateRangeEndInMappedList()
        {
            // Every sample XML is published on the fake server under its file name.
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "KSeF"), "*.xml"))
                server.AddInvoice(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file));
            string sessionToken = await new KSeFAuthorizationv2(Token, Nip, SerwerKsefType.Test).Authorize(CancellationToken.None);

            // Kroki KSeFApiConfigurationWindow.LoadFactures2.
            CertificateResponse cert = (await KSeFAuthorizationv2.GetCerts()).FirstOrDefault(a => a.usage.Contains("SymmetricKeyEncryption"));
            MyCryptoService cryptoService = new MyCryptoService();
            EncryptionData encryptionData = cryptoService.GetEncryptionData(cert.certificate);
            FactureInitializer initalizer = new FactureInitializer(sessionToken, new DateTime(2025, 7, 1), new DateTime(2025, 7, 16));
            // The query asks for purchase invoices within the date range.
            ExportInvoiceQuery query = initalizer.GetQueryElementRefNum2(Operation.Buy, encryptionData);
            ExportInvoicesResponse export = await initalizer.ExportInvoiceAsync(new InvoiceExportRequest { Encryption = encryptionData.EncryptionInfo, Filters = query.Filters });
            InvoiceExportStatusResponse status = await initalizer.GetInvoiceExportStatusAsync(export.ReferenceNumber);
            // Status code 200 means the package is ready and lists its parts.
            Assert.Equal(200, status.Status.code);
            string zipPath = Path.Combine(folder, "Faktury.zip.aes");
            string invoicesOutputPath = Path.Combine(folder, "Faktury.zip");
            // The encrypted package is rebuilt by appending the parts in ordinal order; decryption
            // below works on the whole file.
            using (FileStream output = File.Create(zipPath))
                foreach (InvoicePackagePart part in status.Package.Parts.OrderBy(p => p.OrdinalNumber))
                {
                    // The shared static client's default headers are cleared before each part
                    // request.
                    HttpRequest.client.DefaultRequestHeaders.Clear();
                    byte[] data = await HttpRequest.client.GetByteArrayAsync(part.Url);
                    output.Write(data, 0, data.Length);
                }
            cryptoService.DecryptAesFile(zipPath, invoicesOutputPath, encryptionData.CipherKey, encryptionData.CipherIv);

            // readZipFile2 maps each invoice XML in the decrypted archive to a Faktura_KSeF.
            List<Faktura_KSeF> faktury = MyFile.readZipFile2(invoicesOutputPath, Operation.Buy);

            // Only one invoice comes back for this range and subject.
            Faktura_KSeF faktura = Assert.Single(faktury);
            Assert.Equal("5261040828-20250715-0100A0B1C2D3-4E", faktura.KSeFNr);
            Assert.Equal(197.00, faktura.Brutto, 2);
            Assert.Equal(Operation.Buy, faktura.Operation);
        }

        [Fact]
        public async Task DownloadedPartsFollowOneAnotherInOneFile()
        {
            // Two parts whose bytes should end up joined in one file.
            server.AddPart("czesc-1", new byte[] { 1, 2 });
            server.AddPart("czesc-2", new byte[] { 3 });
            // baseUrl is static and now points at this test's server.
            HttpRequest.baseUrl = server.Url;
            string zipPath = Path.Combine(folder, "Faktury.zip.aes");

            // The dates can be null because only the download is exercised here.
            await new FactureInitializer("sesja", null, null).DownloadZip(zipPath, "eksport", new List<PartList> { new PartList { partReferenceNumber = "czesc-1" }, new PartList { partReferenceNumber = "czesc-2" } });

            // Parts are written in list order: 1, 2, then 3.
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(zipPath));
        }

        /// <summary>
        /// Certyfikat RSA (DER) i zaszyfrowany klucz PKCS#8 (PEM).
        /// </summary>
        // Mono's CopyWithPrivateKey drops the private key of a few RSA keys in a hundred (the same key
        // every time), so another key is made until the program's loader keeps it.
        (string, string) MakeCertificate(string subject)
        {
            (string certPath, string keyPath) = MakeCertificateOnce(subject);
            // Each try writes over the same two files, so the pair returned is the last one
            // written.
            while (!new IntegratorKSeF.DataModels.KSeF2._0.Certificates.CertificateLoader().LoadCertificateWithPkcs8(certPath, keyPath, KeyPassword).HasPrivateKey)
                (certPath, keyPath) = MakeCertificateOnce(subject);
            return (certPath, keyPath);
        }

        (string, string) MakeCertificateOnce(string subject)
        {
            var generator = new RsaKeyPairGenerator();
            // A 2048-bit RSA key from a fresh random source.
            generator.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
            AsymmetricCipherKeyPair keyPair = generator.GenerateKeyPair();
            var certGenerator = new X509V3CertificateGenerator();
            // The serial number comes from the current clock ticks.
            certGenerator.SetSerialNumber(Org.BouncyCastle.Math.BigInteger.ValueOf(DateTime.Now.Ticks));
            certGenerator.SetIssuerDN(new Org.BouncyCastle.Asn1.X509.X509Name("CN=Testowe CA"));
            certGenerator.SetSubjectDN(new Org.BouncyCastle.Asn1.X509.X509Name(subject));
            // Starting validity a day back keeps the certificate valid immediately, even if clocks
            // differ slightly.
            certGenerator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            certGenerator.SetNotAfter(DateTime.UtcNow.AddYears(1));
            certGenerator.SetPublicKey(keyPair.Public);
            // The certificate is signed with its own private key, so it is self-signed even though
            // the issuer name differs from the subject.
            X509Certificate certificate = certGenerator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", keyPair.Private));

            string certPath = Path.Combine(folder, "cert.crt");
            string keyPath = Path.Combine(folder, "cert.key");
            // The certificate file holds DER bytes.
            File.WriteAllBytes(certPath, certificate.GetEncoded());
            using (var writer = new StreamWriter(keyPath))
                new PemWriter(writer).WriteObject(new Pkcs8Generator(keyPair.Private, Pkcs8Generator.PbeSha1_3DES) { Password = KeyPassword.ToCharArray() });
            return (certPath, keyPath);
        }
    }
}
