/*
 * Maps one company entry, including its SQL Server connection data, to and from an XML "company"
 * element. The SQL password is written encrypted with the key in Constants.ksefCryptoKey and is
 * decrypted on reading. In memory, SQLAutho.Pass therefore holds the password as entered.
 */
using ImportJPK.DataModels.User;
using System;
using System.Xml.Linq;

namespace ImportJPK.DataModels.XMLDataModels
{
    /// <summary>
    /// Firma z companies.xml: nazwa i skrót z bazy Symfonii oraz dane połączenia z serwerem SQL.
    /// </summary>
    public class Company
    {
        public string Name { get; set; }
        public string Shortcut { get; set; }
        public string Server { get; set; }
        public string Database { get; set; }
        public string User { get; set; }
        public ITG ITG { get; set; }
        public SQLAuthorization SQLAutho { get; set; } = new SQLAuthorization();

        /// <summary>
        /// Hasło SQL zapisywane jest zaszyfrowane (TokenCryptoService), jak hasła w ustawieniach firmy.
        /// </summary>
        public XElement ToXElement()
        {
            // A password that already looks encrypted is written unchanged, so saving a loaded
            // company twice does not encrypt it twice. An empty password stays empty.
            TokenCryptoService cryptoService = new TokenCryptoService(Constants.ksefCryptoKey);
            string pass = SQLAutho?.Pass ?? "";
            if (pass != "" && !cryptoService.IsEncrypted(pass)) pass = cryptoService.Encrypt(pass);

            return new XElement("company",
                new XAttribute("name", Name ?? ""),
                new XAttribute("shortcut", Shortcut ?? ""),
                new XAttribute("server", Server ?? ""),
                new XAttribute("database", Database ?? ""),
                new XAttribute("user", User ?? ""),
                new XAttribute("itg", ITG.ToString("f")),
                new XAttribute("sqlAuth", SQLAutho?.SQLAuth ?? false),
                new XAttribute("sqlUser", SQLAutho?.UserName ?? ""),
                new XAttribute("sqlPass", pass));
        }

        public static Company FromXElement(XElement node)
        {
            TokenCryptoService cryptoService = new TokenCryptoService(Constants.ksefCryptoKey);
            string pass = node.Attribute("sqlPass")?.Value ?? "";
            // A value that does not look encrypted is used as it is.
            if (cryptoService.IsEncrypted(pass)) pass = cryptoService.Decrypt(pass);

            // When sqlAuth is false or missing, sqlUser and the password are dropped and a
            // SQLAuthorization with SQLAuth false is built, so the connection uses the Windows
            // account.
            bool sqlAuth = (bool?)node.Attribute("sqlAuth") ?? false;
            // Missing attributes become "" and a missing itg becomes ERP, while an itg name that
            // is not in the enum throws.
            return new Company
            {
                Name = node.Attribute("name")?.Value ?? "",
                Shortcut = node.Attribute("shortcut")?.Value ?? "",
                Server = node.Attribute("server")?.Value ?? "",
                Database = node.Attribute("database")?.Value ?? "",
                User = node.Attribute("user")?.Value ?? "",
                ITG = (ITG)Enum.Parse(typeof(ITG), node.Attribute("itg")?.Value ?? ITG.ERP.ToString("f")),
                SQLAutho = sqlAuth ? new SQLAuthorization(node.Attribute("sqlUser")?.Value ?? "", pass) : new SQLAuthorization(),
            };
        }
    }
}
