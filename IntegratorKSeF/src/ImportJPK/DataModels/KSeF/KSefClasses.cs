/*
 * Builds and reads the XML settings block for three KSeF servers, writing one service element per
 * server type. Tokens are encrypted on write and decrypted on read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ImportJPK.DataModels.KSeF
{
    internal class KSeFAllSett
    {
        public XElement ToXElement()
        {
            // The children are always written in the order Test, Produkcja, Demo. Selected and
            // Config come from constants, not from this instance.
            return new XElement("KsefSettings",
                new XAttribute("Selected", Constants.DefaultKSefServerSelection),
                new XAttribute("Config", Constants.DefaultKSeFConfigSelection),
                KsefSettingsTest.ToXElement(SerwerKsefType.Test),
                KsefSettingsProdv2.ToXElement(SerwerKsefType.Produkcja),
                KsefSettingsDemo.ToXElement(SerwerKsefType.Demo));
        }

        public static bool HasProperSection(XElement settings)
        {
            var sections = new List<string>
        {
            SerwerKsefType.Test.ToString(),
            SerwerKsefType.Produkcja.ToString(),
            SerwerKsefType.Demo.ToString()
        };

            // The check passes only if each name, such as "KSeF-Test", appears as the name
            // attribute of a direct service child. Extra or duplicate services do not fail the
            // check.
            return sections.All(section =>
                settings.Elements("service")
                        .Any(e => e.Attribute("name")?.Value == "KSeF-" + section));
        }

        public KSeFApiSettings KsefSettingsTest { get; set; } = new KSeFApiSettings
        {
            Token = Constants.TokenKSeFTest,
            Nip = Constants.NorvanorNip
        };

        /// <summary>
        /// Produkcja starts with an empty token and NIP, while Test and Demo take constant
        /// defaults.
        /// </summary>
        public KSeFApiSettings KsefSettingsProdv2 { get; set; } = new KSeFApiSettings
        {
            Token = "",
            Nip = ""
        };

        public KSeFApiSettings KsefSettingsDemo { get; set; } = new KSeFApiSettings
        {
            Token = Constants.TokenKSeFDemo,
            Nip = Constants.NorvanorNip
        };

    }


    public class KSeFApiSettings
    {
        public string Token { get; set; }
        public string Nip { get; set; }
        public SerwerKsefType ServerType { get; set; }
        public XElement ToXElement(SerwerKsefType serverType)
        {
            TokenCryptoService cryptoService = new TokenCryptoService(Constants.ksefCryptoKey);

            string tokenToSave = this.Token;    

            // This check keeps an already encrypted token from being encrypted again, so repeated
            // load and save cycles leave the stored value stable.
            if(!cryptoService.IsEncrypted(this.Token))  
            {
                tokenToSave = cryptoService.Encrypt(this.Token); 
            }


            // Dashes are stripped from the NIP, so "123-456" becomes "123456", and a null NIP
            // becomes an empty attribute. The name comes from the argument, not from ServerType.
            return new XElement("service",
                new XAttribute("name", $"KSeF-{serverType}"),
                new XAttribute("token", tokenToSave),
                new XAttribute("nip", this.Nip?.Replace("-","") ?? ""));
        }

        public static KSeFApiSettings FromXElement(XElement node)
        {
            TokenCryptoService cryptoService = new TokenCryptoService(Constants.ksefCryptoKey);

            // A missing token attribute becomes an empty string. Plain-text tokens pass through
            // unchanged.
            string tokenToRead = node.Attribute("token")?.Value ?? string.Empty;

            if (cryptoService.IsEncrypted(tokenToRead))
            {
                tokenToRead = cryptoService.Decrypt(tokenToRead);
            }

            // ServerType is not set here, so it keeps the enum default. A missing nip attribute
            // gives an empty string, because ?. skips the Replace call.
            return new KSeFApiSettings
            {
                Token = tokenToRead,
                Nip = node.Attribute("nip")?.Value.Replace("-", "") ?? string.Empty
            };
        }

        public KSeFApiSettings() 
        {
        }
    }
}
