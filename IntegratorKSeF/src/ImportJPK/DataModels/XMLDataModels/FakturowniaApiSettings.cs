/*
 * Keeps the fakturownia.pl API key and business name and converts them to and from a "service"
 * element.
 */
using System.Xml.Linq;

namespace ImportJPK.DataModels.XMLDataModels
{
    /// <summary>
    /// Dane dostępu do API fakturownia.pl (wpis name="fakturownia.pl" w apiSettings).
    /// </summary>
    public class FakturowniaApiSettings
    {
        public string ApiKey { get; set; } = "";
        public string BusinessName { get; set; } = "";

        public XElement ToXElement()
        {
            return new XElement("service",
                new XAttribute("name", "fakturownia.pl"),
                new XAttribute("apiKey", ApiKey ?? ""),
                new XAttribute("businessName", BusinessName ?? ""));
        }

        /// <summary>
        /// The name attribute written by ToXElement is not checked, so any node passed in is read;
        /// missing attributes give empty strings.
        /// </summary>
        public static FakturowniaApiSettings FromXElement(XElement node)
        {
            return new FakturowniaApiSettings
            {
                ApiKey = node.Attribute("apiKey")?.Value ?? "",
                BusinessName = node.Attribute("businessName")?.Value ?? "",
            };
        }
    }
}
