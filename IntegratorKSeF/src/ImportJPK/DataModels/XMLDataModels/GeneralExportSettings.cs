/*
 * Holds the general export options and converts them to and from a "general" XML element. Absent
 * attributes are read as zero, today's date, Naglowka or false.
 */
using System;
using System.Xml.Linq;

namespace ImportJPK.DataModels.XMLDataModels
{
    /// <summary>
    /// Ogólne ustawienia eksportu do Symfonii (element "general" w exportSettings).
    /// </summary>
    public class GeneralExportSettings
    {
        public int YearID { get; set; }
        public DateTime DataWprowadzenia { get; set; } = DateTime.Today;
        public ExportWg ExportWg { get; set; }
        public bool AlwaysCreateKont { get; set; }
        public bool CheckedOnly { get; set; }
        public bool ExportRej { get; set; }

        public XElement ToXElement()
        {
            // The date is written as yyyy-MM-dd, a form the (DateTime?) cast in FromXElement reads
            // back, so a saved entry date survives the round trip.
            return new XElement("general",
                new XAttribute("yearID", YearID),
                new XAttribute("dataWprowadzenia", DataWprowadzenia.ToString("yyyy-MM-dd")),
                new XAttribute("exportWg", ExportWg.ToString("f")),
                new XAttribute("alwaysCreateKont", AlwaysCreateKont),
                new XAttribute("checkedOnly", CheckedOnly),
                new XAttribute("exportRej", ExportRej));
        }

        public static GeneralExportSettings FromXElement(XElement node)
        {
            // An exportWg that names no ExportWg member makes Enum.Parse throw, and an unparsable
            // yearID, flag or date makes its cast throw, rather than falling back to the default.
            return new GeneralExportSettings
            {
                YearID = (int?)node.Attribute("yearID") ?? 0,
                DataWprowadzenia = (DateTime?)node.Attribute("dataWprowadzenia") ?? DateTime.Today,
                ExportWg = (ExportWg)Enum.Parse(typeof(ExportWg), node.Attribute("exportWg")?.Value ?? ExportWg.Naglowka.ToString("f")),
                AlwaysCreateKont = (bool?)node.Attribute("alwaysCreateKont") ?? false,
                CheckedOnly = (bool?)node.Attribute("checkedOnly") ?? false,
                ExportRej = (bool?)node.Attribute("exportRej") ?? false,
            };
        }
    }
}
