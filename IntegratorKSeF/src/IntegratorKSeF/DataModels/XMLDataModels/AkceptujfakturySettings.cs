/*
 * Holds the FTP settings for the akceptujfaktury.pl service and converts them to and from a
 * service XML element. The password is written encrypted with TokenCryptoService under
 * Constants.ksefCryptoKey and held decrypted in memory.
 */
using ImportJPK.DataModels;
using System;
using System.Xml.Linq;

namespace IntegratorKSeF.DataModels.XMLDataModels
{
    public class AkceptujfakturySettings
    {
        public string FtpDomain { get; set; } = "";
        public string Login { get; set; } = "";
        public string Password { get; set; } = "";
        public string FtpNip { get; set; } = "";

        public XElement ToXElement()
        {
            TokenCryptoService cryptoService = new TokenCryptoService(Constants.ksefCryptoKey);
            string PasswordToSave = Password;
            // The IsEncrypted check stops an already encrypted value from being encrypted a second
            // time when the settings are saved again.
            if (!cryptoService.IsEncrypted(Password)) PasswordToSave = cryptoService.Encrypt(Password);

            return new XElement("service",
                 new XAttribute("name", "akceptujfaktury.pl"),
                 new XAttribute("domain", FtpDomain ?? ""),
                 new XAttribute("login", Login ?? ""),
                 new XAttribute("password", PasswordToSave ?? ""),
                 new XAttribute("ftpNip", FtpNip ?? "")
                 );
        }
        public static AkceptujfakturySettings FromXElement(XElement node)
        {
            TokenCryptoService cryptoService = new TokenCryptoService(Constants.ksefCryptoKey);
            string Password = node.Attribute("password")?.Value ?? string.Empty;
            // A plain-text password in the file is loaded as is; only encrypted values are
            // decrypted.
            if (cryptoService.IsEncrypted(Password)) Password = cryptoService.Decrypt(Password);
            return new AkceptujfakturySettings()
            {
                Password = Password,
                Login = node.Attribute("login").Value,
                FtpDomain = node.Attribute("domain").Value,
                FtpNip = node.Attribute("ftpNip")?.Value ?? "0000000001"
            };
        }

        public bool ConnectionIsPossible()
        {
            // Checks only that domain, login and password are non-empty. No network connection is
            // attempted and FtpNip is not checked.
            if (!String.IsNullOrEmpty(FtpDomain) && !String.IsNullOrEmpty(Login) && !String.IsNullOrEmpty(Password)) return true;
            else return false;
            
        }
    }
}
