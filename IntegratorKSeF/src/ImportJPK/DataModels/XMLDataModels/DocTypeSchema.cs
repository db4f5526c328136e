/*
 * Holds one document-type rule and converts it to and from a "docSchema" XML element, with one
 * attribute per property. ToXElement writes null strings as empty and enums by name. FromXElement
 * gives each absent attribute the same default as the matching property initializer, so a written
 * element reads back to equal values. The operation attribute has no fallback: Enum.Parse throws
 * when it is absent or names no Operation value.
 */
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using System;
using System.Xml.Linq;

namespace ImportJPK.DataModels.XMLDataModels
{
    /// <summary>
    /// Schemat typu dokumentu: dokumenty, których numer zawiera frazę, dostają własną definicję,
    /// rejestr VAT i schemat księgowania.
    /// </summary>
    public class DocTypeSchema
    {
        public string Phrase { get; set; } = "";
        public string DocDefShortcut { get; set; } = "";
        public string DocDefCorrShortcut { get; set; } = "";
        public string SchemaName { get; set; } = "";
        public string SchemaCorrName { get; set; } = "";
        public int RejVatID { get; set; }
        public int RejVatCorrID { get; set; }
        // Ostatnia pozycja list Constants.DocTypes i Constants.MagWewTypes oznacza "dowolny".
        public int DocTypeID { get; set; } = Constants.DocTypes.Count - 1;
        public int MagTypeID { get; set; } = Constants.MagWewTypes.Count - 1;
        public bool NegativeVals { get; set; }
        public Operation Operation { get; set; }

        public XElement ToXElement()
        {
            // Each property maps to exactly one attribute, and these attribute names must match
            // the ones FromXElement looks up.
            return new XElement("docSchema",
                new XAttribute("phrase", Phrase ?? ""),
                new XAttribute("docDef", DocDefShortcut ?? ""),
                new XAttribute("docDefCorr", DocDefCorrShortcut ?? ""),
                new XAttribute("schema", SchemaName ?? ""),
                new XAttribute("schemaCorr", SchemaCorrName ?? ""),
                new XAttribute("rejVat", RejVatID),
                new XAttribute("rejVatCorr", RejVatCorrID),
                new XAttribute("docType", DocTypeID),
                new XAttribute("magType", MagTypeID),
                new XAttribute("negativeVals", NegativeVals),
                new XAttribute("operation", Operation.ToString("f")));
        }

        public static DocTypeSchema FromXElement(XElement node)
        {
            // The (int?) and (bool?) casts yield null for a missing attribute, so the ?? default
            // applies; a value that is present but cannot be parsed throws instead of falling
            // back.
            return new DocTypeSchema
            {
                Phrase = node.Attribute("phrase")?.Value ?? "",
                DocDefShortcut = node.Attribute("docDef")?.Value ?? "",
                DocDefCorrShortcut = node.Attribute("docDefCorr")?.Value ?? "",
                SchemaName = node.Attribute("schema")?.Value ?? "",
                SchemaCorrName = node.Attribute("schemaCorr")?.Value ?? "",
                RejVatID = (int?)node.Attribute("rejVat") ?? 0,
                RejVatCorrID = (int?)node.Attribute("rejVatCorr") ?? 0,
                DocTypeID = (int?)node.Attribute("docType") ?? Constants.DocTypes.Count - 1,
                MagTypeID = (int?)node.Attribute("magType") ?? Constants.MagWewTypes.Count - 1,
                NegativeVals = (bool?)node.Attribute("negativeVals") ?? false,
                Operation = (Operation)Enum.Parse(typeof(Operation), node.Attribute("operation").Value),
            };
        }
    }
}
