/*
 * Holds two side strings and two new-transaction flags and serializes them as a parallelAcc
 * element. An element with no attributes stands for no ParallelAcc at all.
 */
using System;
using System.Xml.Linq;

namespace ImportJPK.DataModels.XMLDataModels.AccSchemas
{
    public class ParallelAcc
    {
        public string Strona0 { get; set; }
        public string Strona1 { get; set; }

        public bool NewTransaction0 { get; set; } = false;
        public bool NewTransaction1 { get; set; } = false;

        public static ParallelAcc FromXElement(XElement node)
        {
            // An element without attributes maps to null. One with attributes must have all four,
            // or .Value throws on the missing one.
            if (node.HasAttributes)
            {
                return new ParallelAcc
                {
                    Strona0 = node.Attribute("strona0").Value,
                    Strona1 = node.Attribute("strona1").Value,
                    NewTransaction0 = Convert.ToBoolean(node.Attribute("trans0").Value),
                    NewTransaction1 = Convert.ToBoolean(node.Attribute("trans1").Value)
                };
            }
            else
            {
                return null;
            }
        }

        public XElement ToXElement()
        {
            // If either side is null, an empty element is written, which FromXElement later reads
            // back as null rather than as a half-filled object.
            if (this.Strona0 != null && this.Strona1 != null)
            {
                return new XElement("parallelAcc",
                    new XAttribute("strona0", this.Strona0),
                    new XAttribute("strona1", this.Strona1),
                    new XAttribute("trans0", this.NewTransaction0),
                    new XAttribute("trans1", this.NewTransaction1)
                );
            }
            else
            {
                return new XElement("parallelAcc");
            }

        }

        public bool VerifySelf()
        {
            return !string.IsNullOrWhiteSpace(this.Strona0) && !string.IsNullOrWhiteSpace(this.Strona1);
        }
    }
}
