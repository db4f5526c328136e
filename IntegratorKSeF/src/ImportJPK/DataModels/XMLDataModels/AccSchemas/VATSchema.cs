/*
 * Describes how a V7 entry is booked with the same account fields as FASchema: WN, WNZagr, MA,
 * Vat, an Operation, Div and an optional ParallelAcc. It has no name, phrases or default flag.
 * GetDefaultSchema, ToXElement, FromXElement and VerifySelf mirror FASchema, with the element
 * named formulaVAT.
 */
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using System;
using System.Xml.Linq;

namespace ImportJPK.DataModels.XMLDataModels.AccSchemas
{
    public class VATSchema: AccSchema
    {

        public string WNZagr { get; set; }

        public string Vat { get; set; }

        public Operation Operation { get; set; }

        public VATSchema(string wn, string wnzagr, string ma, string vat, Operation op, bool div, ParallelAcc parallelAcc) : base(JPKType.V7, wn, ma, parallelAcc, div)
        {
            WNZagr = wnzagr;
            Vat = vat;
            Operation = op;
        }

        /// <summary>
        /// The account sets equal FASchema's: Buy gets 202-3-1-x, 204-3-1-x, 403 and 221-2, and any
        /// other Operation gets 201-3-1-x, 203-3-1-x, 731-2 and 221-1.
        /// </summary>
        public static VATSchema GetDefaultSchema(Operation op)
        {
            if (op == Operation.Buy)
            {
                return new VATSchema("202-3-1-x", "204-3-1-x", "403", "221-2", op, false, null);
            }
            else
            {
                return new VATSchema("201-3-1-x", "203-3-1-x", "731-2", "221-1", op, false, null);
            }

        }

        public static VATSchema FromXElement(XElement node)
        {
            // This is null for an attribute-less parallelAcc child, matching what ToXElement
            // writes when ParallelAcc is null.
            ParallelAcc parallelAcc = ParallelAcc.FromXElement(node.Element("parallelAcc"));
            return new VATSchema((string)node.Attribute("wn"), (string)node.Attribute("wnzagr"), (string)node.Attribute("ma"), (string)node.Attribute("vat"), (Operation)Enum.Parse(typeof(Operation), (string)node.Attribute("operation")), (bool)node.Attribute("divVAT"), parallelAcc);
        }

        public XElement ToXElement()
        {
            XElement pAcc = new XElement("parallelAcc");
            if (this.ParallelAcc != null)
            {
                pAcc = new XElement(this.ParallelAcc.ToXElement());
            }

            return new XElement("formulaVAT",
                new XAttribute("wn", this.WN),
                new XAttribute("wnzagr", this.WNZagr),
                new XAttribute("ma", this.MA),
                new XAttribute("vat", this.Vat),
                new XAttribute("operation", this.Operation.ToString("f")),
                new XAttribute("divVAT", this.Div.ToString()),
                pAcc
            );
        }

        public bool VerifySelf()
        {
            // All four account strings must be non-blank. A present ParallelAcc must also have
            // both sides set, while a null one passes.
            if (!string.IsNullOrWhiteSpace(this.WN) && !string.IsNullOrWhiteSpace(this.WNZagr) && !string.IsNullOrWhiteSpace(this.MA) && !string.IsNullOrWhiteSpace(this.Vat))
            {
                if(this.ParallelAcc == null)
                {
                    return true;
                }
                return this.ParallelAcc.VerifySelf();
            }
            return false;
        }
    }
}
