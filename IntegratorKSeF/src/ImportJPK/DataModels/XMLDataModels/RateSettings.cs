/*
 * Holds the NBP exchange-rate options (table, value and date source) and converts them to and from
 * a "rate" element, writing each enum by name.
 */
using System;
using System.Xml.Linq;

namespace ImportJPK.DataModels.XMLDataModels
{
    /// <summary>
    /// Skąd brać kurs NBP dla faktur w walucie: tabela, wartość z tabeli i data faktury.
    /// </summary>
    public class RateSettings
    {
        public NBPTable Table { get; set; } = NBPTable.A;
        public NBPValueFrom ValueFrom { get; set; } = NBPValueFrom.Mid;
        public NBPDateFrom DateFrom { get; set; } = NBPDateFrom.DataSprz;

        public XElement ToXElement()
        {
            return new XElement("rate",
                new XAttribute("table", Table.ToString("f")),
                new XAttribute("valueFrom", ValueFrom.ToString("f")),
                new XAttribute("dateFrom", DateFrom.ToString("f")));
        }

        public static RateSettings FromXElement(XElement node)
        {
            // Reading has no fallback to the A, Mid and DataSprz initializers: all three
            // attributes must be present and name a member of their enum, or this throws.
            return new RateSettings
            {
                Table = (NBPTable)Enum.Parse(typeof(NBPTable), node.Attribute("table").Value),
                ValueFrom = (NBPValueFrom)Enum.Parse(typeof(NBPValueFrom), node.Attribute("valueFrom").Value),
                DateFrom = (NBPDateFrom)Enum.Parse(typeof(NBPDateFrom), node.Attribute("dateFrom").Value),
            };
        }
    }
}
