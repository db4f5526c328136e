/*
 * Holds the KSeF export defaults for one invoice kind and round-trips them through XML. The
 * defaults are the content, the VAT and the register, plus the VAT period basis, and each is kept
 * separately for sales and for purchases. ToXElement writes one "export" element and FromXElement
 * reads it back. FromXelements turns a sequence of such elements into a list in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ImportJPK.DataModels.XMLDataModels
{
    /// <summary>
    /// Ustawienia eksportu faktur KSeF jednego rodzaju (KSeFType), osobno dla sprzedaży (Sp) i
    /// zakupu (Zk). Lista z ksefExportSettings jest indeksowana wartością (int)KSeFType.
    /// </summary>
    public class ApiExportSettings
    {
        public KSeFType Type { get; set; }
        public string DefTrescSp { get; set; } = "";
        public string DefTrescZk { get; set; } = "";
        public string DefVatSp { get; set; } = "";
        public string DefVatZk { get; set; } = "";
        public int DefRejSp { get; set; }
        public int DefRejZk { get; set; }
        /// <summary>
        /// An object made with new gets DatyWystawienia for sales, while OkresVatZk keeps the
        /// enum's default value. FromXElement instead falls back to DatyWplywu for purchases.
        /// </summary>
        public OkresVatWg OkresVatSp { get; set; } = OkresVatWg.DatyWystawienia;
        public OkresVatWg OkresVatZk { get; set; }

        public XElement ToXElement()
        {
            // Enums are written by name so that Enum.Parse in FromXElement can read them back.
            return new XElement("export",
                new XAttribute("type", Type.ToString("f")),
                new XAttribute("defTrescSp", DefTrescSp ?? ""),
                new XAttribute("defTrescZk", DefTrescZk ?? ""),
                new XAttribute("defVatSp", DefVatSp ?? ""),
                new XAttribute("defVatZk", DefVatZk ?? ""),
                new XAttribute("defRejSp", DefRejSp),
                new XAttribute("defRejZk", DefRejZk),
                new XAttribute("okresVatSp", OkresVatSp.ToString("f")),
                new XAttribute("okresVatZk", OkresVatZk.ToString("f")));
        }

        public static ApiExportSettings FromXElement(XElement node)
        {
            // Only type is required, and a missing type attribute throws. Other missing attributes
            // fall back to "" or 0, while an unknown enum name or a register number that is not an
            // integer throws.
            return new ApiExportSettings
            {
                Type = (KSeFType)Enum.Parse(typeof(KSeFType), node.Attribute("type").Value),
                DefTrescSp = node.Attribute("defTrescSp")?.Value ?? "",
                DefTrescZk = node.Attribute("defTrescZk")?.Value ?? "",
                DefVatSp = node.Attribute("defVatSp")?.Value ?? "",
                DefVatZk = node.Attribute("defVatZk")?.Value ?? "",
                DefRejSp = (int?)node.Attribute("defRejSp") ?? 0,
                DefRejZk = (int?)node.Attribute("defRejZk") ?? 0,
                OkresVatSp = (OkresVatWg)Enum.Parse(typeof(OkresVatWg), node.Attribute("okresVatSp")?.Value ?? OkresVatWg.DatyWystawienia.ToString("f")),
                OkresVatZk = (OkresVatWg)Enum.Parse(typeof(OkresVatWg), node.Attribute("okresVatZk")?.Value ?? OkresVatWg.DatyWplywu.ToString("f")),
            };
        }

        public static List<ApiExportSettings> FromXelements(IEnumerable<XElement> nodes)
        {
            return nodes.Select(FromXElement).ToList();
        }
    }
}
