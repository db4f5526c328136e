/*
 * Describes how a MAG document is booked with only WN and MA accounts, keeping the name, phrases
 * and default flag from PrioAccSchema. Div is always false and there is no ParallelAcc.
 * GetDefaultSchema picks the account pair by MAG value. ToXElement and FromXElement round-trip a
 * formulaMAG element, and VerifySelf checks that both accounts are set.
 */
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using System;
using System.Xml.Linq;

namespace ImportJPK.DataModels.XMLDataModels.AccSchemas
{
    public class MAGSchema : PrioAccSchema
    {
        public MAG MAG { get; set; }

        private MAGSchema(bool isDefault, string name, string phrase1, string phrase2, string wn, string ma, MAG mag) : base(JPKType.MAG, isDefault, name, phrase1, phrase2, wn, ma, false, null)
        {
            MAG = mag;
        }

        public MAGSchema(string wn, string ma, MAG mag) : this(true, "Schemat domyślny", "", "", wn, ma, mag) { }

        public MAGSchema(string name, string phrase1, string phrase2, string wn, string ma, MAG mag) : this(false, name, phrase1, phrase2, wn, ma, mag) { }

        public MAGSchema(MAGSchema schema) : this(schema.IsDefault, schema.Name, schema.Phrase1, schema.Phrase2, schema.WN, schema.MA, schema.MAG) { }

        public static MAGSchema GetDefaultSchema(MAG mag)
        {
            // PZ, PW and MMP get 310-1 on WN and 301-1 on MA; every other MAG value gets the same
            // two accounts swapped.
            if(mag == MAG.PZ || mag == MAG.PW || mag == MAG.MMP)
            {
                return new MAGSchema("310-1", "301-1", mag);
            }
            else
            {
                return new MAGSchema("301-1", "310-1", mag);
            }

        }

        /// <summary>
        /// Unlike the other attributes, mag is read through .Value, so the element must carry it;
        /// Enum.Parse expects the name that ToXElement writes.
        /// </summary>
        public static MAGSchema FromXElement(XElement node)
        {
            return new MAGSchema(
                (bool)node.Attribute("isDefault"), 
                (string)node.Attribute("name"), 
                (string)node.Attribute("ph1"), 
                (string)node.Attribute("ph2"), 
                (string)node.Attribute("wn"), 
                (string)node.Attribute("ma"), 
                (MAG)Enum.Parse(typeof(MAG), node.Attribute("mag").Value)
            );
        }

        /// <summary>
        /// Writes no divVAT or parallelAcc attribute, since this schema never carries them.
        /// </summary>
        public XElement ToXElement()
        {
            return new XElement("formulaMAG",
                new XAttribute("isDefault", this.IsDefault.ToString()),
                new XAttribute("name", this.Name),
                new XAttribute("ph1", this.Phrase1),
                new XAttribute("ph2", this.Phrase2),
                new XAttribute("wn", this.WN),
                new XAttribute("ma", this.MA),
                new XAttribute("mag", this.MAG.ToString("f"))
            );
        }

        public bool VerifySelf()
        {
            return !string.IsNullOrWhiteSpace(this.WN) && !string.IsNullOrWhiteSpace(this.MA);
        }

    }
}
