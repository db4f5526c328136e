/*
 * Describes how an FA document is booked: WN, WNZagr, MA and Vat accounts, an Operation, a Div
 * flag and an optional ParallelAcc, on top of the name, phrases and default flag from
 * PrioAccSchema. Every public constructor funnels into the private one. GetDefaultSchema supplies
 * fixed account sets per Operation. ToXElement and FromXElement write and read the same formulaFA
 * element with a nested parallelAcc child. VerifySelf checks that the account fields are filled
 * in.
 */
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using System;
using System.Xml.Linq;

namespace ImportJPK.DataModels.XMLDataModels.AccSchemas
{
    public class FASchema : PrioAccSchema
    {

        public string WNZagr { get; set; }

        public string Vat { get; set; }

        public Operation Operation { get; set; }


        private FASchema(bool isDefault, string name, string phrase1, string phrase2, string wn, string wnzagr, string ma, string vat, Operation op, bool div, ParallelAcc parallelAcc): base(JPKType.FA, isDefault, name, phrase1, phrase2, wn, ma, div, parallelAcc)
        {
            WNZagr = wnzagr;
            Vat = vat;
            Operation = op;
        }

        /// <summary>
        /// Builds the default schema: IsDefault true, a fixed name and empty phrases.
        /// </summary>
        public FASchema(string wn, string wnzagr, string ma, string vat, Operation op, bool div, ParallelAcc parallelAcc): this(true, "Schemat domyślny", "", "", wn, wnzagr, ma, vat, op, div, parallelAcc) { }

        /// <summary>
        /// Blank placeholder with empty account strings and no ParallelAcc, so VerifySelf returns
        /// false until the accounts are set.
        /// </summary>
        public FASchema(bool isDefault, Operation op) : this(isDefault, "", "", "", "", "", "", "", op, false, null) { }

        public FASchema(string name, string phrase1, string phrase2, string wn, string wnzagr, string ma, string vat, Operation op, bool div, ParallelAcc parallelAcc) : this(false, name, phrase1, phrase2, wn, wnzagr, ma, vat, op, div, parallelAcc) { }

        /// <summary>
        /// Copies the fields but passes the same ParallelAcc reference, so the copy and the source
        /// share one object.
        /// </summary>
        public FASchema(FASchema schema) : this(schema.IsDefault, schema.Name, schema.Phrase1, schema.Phrase2, schema.WN, schema.WNZagr, schema.MA, schema.Vat, schema.Operation, schema.Div, schema.ParallelAcc) { }


        public static FASchema GetDefaultSchema(Operation op)
        {
            // Only Buy gets the first account set; every other Operation value takes the else
            // branch.
            if (op == Operation.Buy)
            {
                return new FASchema("202-3-1-x", "204-3-1-x", "403", "221-2", op, false, null);
            }
            else
            {
                return new FASchema("201-3-1-x", "203-3-1-x", "731-2", "221-1", op, false, null);
            }

        }

        public static FASchema FromXElement(XElement node)
        {
            // An attribute-less parallelAcc child yields null here, which is what ToXElement
            // writes when ParallelAcc is null or incomplete.
            ParallelAcc parallelAcc = ParallelAcc.FromXElement(node.Element("parallelAcc"));


            // The bool casts accept the True/False text that ToXElement writes, and Enum.Parse
            // reads back the name written by ToString("f"); the bool cast throws if isDefault or
            // divVAT is missing.
            return new FASchema(
                (bool)node.Attribute("isDefault"), 
                (string)node.Attribute("name"), 
                (string)node.Attribute("ph1"), 
                (string)node.Attribute("ph2"), 
                (string)node.Attribute("wn"), 
                (string)node.Attribute("wnzagr"), 
                (string)node.Attribute("ma"), 
                (string)node.Attribute("vat"), 
                (Operation)Enum.Parse(typeof(Operation), (string)node.Attribute("operation")), 
                (bool)node.Attribute("divVAT"),
                parallelAcc
            );
        }
    
        public XElement ToXElement()
        {
            // Starts with an empty parallelAcc element so the child is always present; it stays
            // empty when ParallelAcc is null.
            XElement pAcc = new XElement("parallelAcc");
            if (this.ParallelAcc != null)
            {
                pAcc = new XElement(this.ParallelAcc.ToXElement());
            }
            return new XElement("formulaFA",
                new XAttribute("isDefault", this.IsDefault.ToString()),
                new XAttribute("name", this.Name),
                new XAttribute("ph1", this.Phrase1),
                new XAttribute("ph2", this.Phrase2),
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
            // Example: the Buy default has all four accounts and no ParallelAcc, so it passes; a
            // schema whose ParallelAcc has a blank Strona0 fails.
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
