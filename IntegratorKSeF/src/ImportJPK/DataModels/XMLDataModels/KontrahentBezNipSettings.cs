/*
 * Records whether documents without a NIP go to one fixed contractor. Converts that flag and the
 * contractor to and from a "kontrahentBezNipSettings" element whose first child holds the
 * contractor.
 */
using ImportJPK.DataModels.Dokumenty_JPK;
using System.Linq;
using System.Xml.Linq;

namespace ImportJPK.DataModels.XMLDataModels
{
    /// <summary>
    /// Kontrahent z kartoteki Symfonii, na którego eksportowane są dokumenty bez NIP-u.
    /// </summary>
    public class KontrahentBezNipSettings
    {
        public bool UseKontrahentBezNip { get; set; }
        public Kontrahent Kontrahent { get; set; }

        public KontrahentBezNipSettings()
        {
            Kontrahent = new Kontrahent();
        }

        public XElement ToXElement()
        {
            return new XElement("kontrahentBezNipSettings",
                new XAttribute("useKontrahentBezNip", UseKontrahentBezNip),
                Kontrahent.ToXElement());
        }

        public static KontrahentBezNipSettings FromXElement(XElement node)
        {
            var settings = new KontrahentBezNipSettings
            {
                UseKontrahentBezNip = (bool?)node.Attribute("useKontrahentBezNip") ?? false,
            };
            // The first child is taken whatever its name; with no child, the empty Kontrahent
            // created by the constructor is kept.
            XElement kont = node.Elements().FirstOrDefault();
            if (kont != null)
                settings.Kontrahent = Kontrahent.FromXElement(kont);
            return settings;
        }
    }
}
