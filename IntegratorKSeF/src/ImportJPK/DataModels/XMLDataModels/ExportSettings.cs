/*
 * Holds the default export options for one document type and converts them to and from an "export"
 * XML element. ToXElement writes enums by name and null strings as empty. FromXElement reads
 * absent attributes as empty strings, false or zero, and a missing okresVatWg as DatyWystawienia.
 */
using System;
using System.Xml.Linq;

namespace ImportJPK.DataModels.XMLDataModels
{
    /// <summary>
    /// Domyślne ustawienia eksportu jednego rodzaju dokumentu (element "export" w exportSettings).
    /// </summary>
    public class ExportSettings
    {
        public FType Type { get; set; }
        public string Description { get; set; } = "";
        public string KorektaDescription { get; set; } = "";
        public string DocDefShortcut { get; set; } = "";
        public string DocDefCorrShortcut { get; set; } = "";
        public bool NegativeVals { get; set; }
        public OkresVatWg OkresVatWg { get; set; }
        /// <summary>
        /// Both register IDs default to 0, here and when their attributes are missing.
        /// </summary>
        public int RejVatID { get; set; }
        public int RejVatCorrID { get; set; }

        public XElement ToXElement()
        {
            // The enum names written here are the form Enum.Parse expects when the element is read
            // back.
            return new XElement("export",
                new XAttribute("type", Type.ToString("f")),
                new XAttribute("description", Description ?? ""),
                new XAttribute("korektaDescription", KorektaDescription ?? ""),
                new XAttribute("docDef", DocDefShortcut ?? ""),
                new XAttribute("docDefCorr", DocDefCorrShortcut ?? ""),
                new XAttribute("negativeVals", NegativeVals),
                new XAttribute("okresVatWg", OkresVatWg.ToString("f")),
                new XAttribute("rejVat", RejVatID),
                new XAttribute("rejVatCorr", RejVatCorrID));
        }

        public static ExportSettings FromXElement(XElement node)
        {
            // The type attribute is required: reading throws without it or when it is not an FType
            // name, and also when okresVatWg names no OkresVatWg member.
            return new ExportSettings
            {
                Type = (FType)Enum.Parse(typeof(FType), node.Attribute("type").Value),
                Description = node.Attribute("description")?.Value ?? "",
                KorektaDescription = node.Attribute("korektaDescription")?.Value ?? "",
                DocDefShortcut = node.Attribute("docDef")?.Value ?? "",
                DocDefCorrShortcut = node.Attribute("docDefCorr")?.Value ?? "",
                NegativeVals = (bool?)node.Attribute("negativeVals") ?? false,
                OkresVatWg = (OkresVatWg)Enum.Parse(typeof(OkresVatWg), node.Attribute("okresVatWg")?.Value ?? OkresVatWg.DatyWystawienia.ToString("f")),
                RejVatID = (int?)node.Attribute("rejVat") ?? 0,
                RejVatCorrID = (int?)node.Attribute("rejVatCorr") ?? 0,
            };
        }
    }
}
