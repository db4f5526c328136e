/*
 * Holds KSeF certificate settings and turns them into and out of a "service" XML element.
 * ToXElement encrypts a plain password with the shared crypto key and FromXElement decrypts a
 * recognised one, so the object normally holds the plain password while the file holds the
 * encrypted one. Dashes are stripped from the NIP in both directions.
 */
using ImportJPK.DataModels;
using System;
using System.Xml.Linq;

namespace IntegratorKSeF.DataModels.XMLDataModels
{
    public class CertificateSettings
    {
        public string Nip { get; set; }
        public string KeyPath { get; set; }
        public string CertPath { get; set; }
        public string Password { get; set; }
        public bool IsSaved { get; set; }
        /// <summary>
        /// Neither XML method reads or writes this property.
        /// </summary>
        public SerwerKsefType ServerType { get; set; }

        /// <summary>
        /// The serverType argument only names the element; "Test", for example, gives name
        /// "KSeF-Test".
        /// </summary>
        public XElement ToXElement(SerwerKsefType serverType)
        {
            TokenCryptoService cryptoService = new TokenCryptoService(Constants.ksefCryptoKey);
            string PasswordToSave = Password;
            // Encrypts only a plain password, so settings read through FromXElement and saved
            // again stay single-encrypted.
            if (!cryptoService.IsEncrypted(Password)) PasswordToSave = cryptoService.Encrypt(Password);

            return new XElement("service",
                 new XAttribute("name", $"KSeF-{serverType}"),
                 new XAttribute("nip", Nip?.Replace("-", "") ?? ""),
                 new XAttribute("certPath", CertPath ?? ""), // Użycie operatora ?? dla ewentualnych wartości null
                 new XAttribute("keyPath", KeyPath ?? ""),
                 new XAttribute("certPassword", PasswordToSave ?? ""),
                 new XAttribute("isSaved", IsSaved)
                 );
        }
        /// <summary>
        /// ServerType is not read from the node; callers must set it if they need it.
        /// </summary>
        public static CertificateSettings FromXElement(XElement node)
        {
            TokenCryptoService cryptoService = new TokenCryptoService(Constants.ksefCryptoKey);
            // A missing attribute becomes an empty string, and only a value recognised as
            // encrypted is decrypted.
            string Password = node.Attribute("certPassword")?.Value ?? string.Empty;
            if (cryptoService.IsEncrypted(Password)) Password = cryptoService.Decrypt(Password);
            // Missing attributes give empty strings and a missing or unparsable isSaved gives
            // false; NIP "12-34" is read as "1234".
            return new CertificateSettings()
            {
                Nip = node.Attribute("nip")?.Value.Replace("-", "") ?? string.Empty,
                CertPath = node.Attribute("certPath")?.Value ?? string.Empty,
                KeyPath = node.Attribute("keyPath")?.Value ?? string.Empty,
                Password = Password,
                IsSaved = bool.TryParse(node.Attribute("isSaved")?.Value, out bool savedResult) ? savedResult : false // Użycie bool.TryParse dla IsSaved
            };
        }
    }
}
