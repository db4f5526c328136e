/*
 * Builds an enveloped XAdES signature with SignedXml. One reference digests the whole document
 * without the signature. A second reference digests the xades:SignedProperties built by
 * CreateQualifyingProperties and carried in a ds:Object. XadesSignedXml resolves that second
 * reference before the object is part of the document, and ECDsaSha256SignatureDescription lets
 * SignedXml use ECDSA keys.
 */
using IntegratorKSeF.DataModels.KSeF2._0.Certificates;
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace IntegratorKSeF.DataModels.KSeF
{
    /// <summary>
    /// Podpis XAdES (enveloped) wniosku AuthTokenRequest certyfikatem z kluczem RSA lub ECDSA.
    /// </summary>
    internal static class SignatureService
    {
        public const string XadesNamespace = "http://uri.etsi.org/01903/v1.3.2#";
        public const string EcdsaSha256Url = "http://www.w3.org/2001/04/xmldsig-more#ecdsa-sha256";

        static SignatureService()
        {
            // SignedXml w .NET Framework nie zna ECDSA; algorytm jest rejestrowany raz.
            CryptoConfig.AddAlgorithm(typeof(ECDsaSha256SignatureDescription), EcdsaSha256Url);
        }

        /// <summary>
        /// Zwraca dokument z dołączonym podpisem; klucz prywatny musi być w certyfikacie.
        /// </summary>
        public static string Sign(string xml, X509Certificate2 cert)
        {
            XmlDocument document = new XmlDocument { PreserveWhitespace = true };
            document.LoadXml(xml);

            // Both ids are new on each call. The signature Id is the Target of
            // QualifyingProperties, and the properties Id is the URI of the second reference.
            string signatureId = "Signature-" + Guid.NewGuid().ToString("N");
            string propertiesId = "SignedProperties-" + Guid.NewGuid().ToString("N");

            XadesSignedXml signedXml = new XadesSignedXml(document);
            signedXml.Signature.Id = signatureId;
            signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;

            // An RSA key is used if there is one, otherwise an ECDSA key. A certificate with
            // neither throws before anything is signed.
            RSA rsa = cert.GetRSAPrivateKey();
            if (rsa != null)
            {
                signedXml.SigningKey = rsa;
                signedXml.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA256Url;
            }
            else
            {
                signedXml.SigningKey = cert.GetECDsaPrivateKey() ?? throw new CryptographicException("Certyfikat nie ma klucza prywatnego RSA ani ECDSA");
                signedXml.SignedInfo.SignatureMethod = EcdsaSha256Url;
            }

            // The empty URI covers the whole document. The enveloped transform leaves the
            // signature out of the digest, so appending the signature afterwards does not change
            // the digest.
            Reference documentReference = new Reference("");
            documentReference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            documentReference.AddTransform(new XmlDsigExcC14NTransform());
            documentReference.DigestMethod = SignedXml.XmlDsigSHA256Url;
            signedXml.AddReference(documentReference);

            XmlElement qualifyingProperties = CreateQualifyingProperties(signatureId, propertiesId, cert);
            // The first child is SignedProperties. Setting it before ComputeSignature lets
            // GetIdElement find it for the second reference.
            signedXml.SignedProperties = (XmlElement)qualifyingProperties.FirstChild;
            Reference propertiesReference = new Reference("#" + propertiesId) { Type = "http://uri.etsi.org/01903#SignedProperties" };
            propertiesReference.AddTransform(new XmlDsigExcC14NTransform());
            propertiesReference.DigestMethod = SignedXml.XmlDsigSHA256Url;
            signedXml.AddReference(propertiesReference);

            DataObject dataObject = new DataObject();
            // SelectNodes(".") gives a node list holding only the QualifyingProperties element,
            // which becomes the object's content.
            dataObject.Data = qualifyingProperties.SelectNodes(".");
            signedXml.AddObject(dataObject);

            KeyInfo keyInfo = new KeyInfo();
            // The signature carries the certificate itself in KeyInfo.
            keyInfo.AddClause(new KeyInfoX509Data(cert));
            signedXml.KeyInfo = keyInfo;

            signedXml.ComputeSignature();
            // The signature element is imported into the document and appended as the root's last
            // child. Whitespace was preserved on load, so OuterXml keeps it.
            document.DocumentElement.AppendChild(document.ImportNode(signedXml.GetXml(), true));
            return document.OuterXml;
        }

        /// <summary>
        /// xades:QualifyingProperties z czasem podpisu i skrótem certyfikatu.
        /// </summary>
        private static XmlElement CreateQualifyingProperties(string signatureId, string propertiesId, X509Certificate2 cert)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement qualifying = doc.CreateElement("xades", "QualifyingProperties", XadesNamespace);
            qualifying.SetAttribute("xmlns:ds", SignedXml.XmlDsigNamespaceUrl);
            qualifying.SetAttribute("Target", "#" + signatureId);
            doc.AppendChild(qualifying);

            XmlElement signedProperties = Add(qualifying, "xades", "SignedProperties", XadesNamespace, null);
            signedProperties.SetAttribute("Id", propertiesId);
            XmlElement signatureProperties = Add(signedProperties, "xades", "SignedSignatureProperties", XadesNamespace, null);
            // UTC time to the second, with a Z suffix.
            Add(signatureProperties, "xades", "SigningTime", XadesNamespace, DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ"));
            XmlElement certElement = Add(Add(signatureProperties, "xades", "SigningCertificate", XadesNamespace, null), "xades", "Cert", XadesNamespace, null);
            XmlElement certDigest = Add(certElement, "xades", "CertDigest", XadesNamespace, null);
            Add(certDigest, "ds", "DigestMethod", SignedXml.XmlDsigNamespaceUrl, null).SetAttribute("Algorithm", SignedXml.XmlDsigSHA256Url);
            using (SHA256 sha256 = SHA256.Create())
                Add(certDigest, "ds", "DigestValue", SignedXml.XmlDsigNamespaceUrl, Convert.ToBase64String(sha256.ComputeHash(cert.RawData)));
            XmlElement issuerSerial = Add(certElement, "xades", "IssuerSerial", XadesNamespace, null);
            Add(issuerSerial, "ds", "X509IssuerName", SignedXml.XmlDsigNamespaceUrl, cert.Issuer);
            // SerialNumber is a hex string; BigInteger reads it with radix 16 and prints it in
            // decimal, so "0A" becomes "10".
            Add(issuerSerial, "ds", "X509SerialNumber", SignedXml.XmlDsigNamespaceUrl, new Org.BouncyCastle.Math.BigInteger(cert.SerialNumber, 16).ToString());
            return qualifying;
        }

        private static XmlElement Add(XmlElement parent, string prefix, string name, string ns, string text)
        {
            // Created in the parent's own document, so it can be appended without ImportNode.
            XmlElement element = parent.OwnerDocument.CreateElement(prefix, name, ns);
            if (text != null)
                element.InnerText = text;
            parent.AppendChild(element);
            return element;
        }

        /// <summary>
        /// SignedXml szuka elementu z Id tylko w dokumencie; SignedProperties są jeszcze w ds:Object.
        /// </summary>
        private class XadesSignedXml : SignedXml
        {
            public XmlElement SignedProperties { get; set; }

            public XadesSignedXml(XmlDocument document) : base(document) { }

            public override XmlElement GetIdElement(XmlDocument document, string idValue)
            {
                // Matches only the Id of the stored SignedProperties; any other id goes to the
                // base lookup in the document.
                if (SignedProperties != null && SignedProperties.GetAttribute("Id") == idValue)
                    return SignedProperties;
                return base.GetIdElement(document, idValue);
            }
        }
    }

    /// <summary>
    /// ECDSA z SHA-256 dla SignedXml (podpis r||s), przez formatery z Certificates.
    /// </summary>
    public class ECDsaSha256SignatureDescription : SignatureDescription
    {
        public ECDsaSha256SignatureDescription()
        {
            // Type names SignedXml reads from this description; signing goes through CreateDigest
            // and CreateFormatter.
            KeyAlgorithm = typeof(ECDsa).AssemblyQualifiedName;
            DigestAlgorithm = typeof(SHA256Managed).AssemblyQualifiedName;
        }

        public override HashAlgorithm CreateDigest() => SHA256.Create();

        /// <summary>
        /// The key must be an ECDsa; any other key type makes the cast throw.
        /// </summary>
        public override AsymmetricSignatureFormatter CreateFormatter(AsymmetricAlgorithm key) => new ECDsaSignatureFormatter((ECDsa)key);

        public override AsymmetricSignatureDeformatter CreateDeformatter(AsymmetricAlgorithm key) => new ECDsaSignatureDeformatter((ECDsa)key);
    }
}
