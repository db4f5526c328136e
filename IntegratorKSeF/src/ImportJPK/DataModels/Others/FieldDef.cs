/*
 * Describes one field mapping, a field name and its value, tagged by JPK type, field set,
 * operation and MAG. It converts the mapping to and from a field XML element. Equals tests whether
 * two mappings are the same field, and IsDuplicateOf whether a value is already used under another
 * name. FromXElement and ToXElement use the same six attribute names, so FromXElement reads what
 * ToXElement writes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using ImportJPK.DataModels.Dokumenty_JPK.Dokumenty;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;

namespace ImportJPK.DataModels.Others
{
    public class FieldDef
    {
        public JPKType JPKType { get; set; }
        public FieldSet Set { get; set; }
        public Operation Operation { get; set; }
        public MAG MAG { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
        public string DefaultValue { get; set; }

        public List<string> Suggestions {  get; set; }  
     
        /// <summary>
        /// Identity is Name, JPKType and Set, plus MAG when the argument is of type MAG and
        /// Operation otherwise. Value is not compared.
        /// </summary>
        public bool Equals(FieldDef field)
        {
            if (field.JPKType == JPKType.MAG)
            {
                return Name == field.Name &&
                   JPKType == field.JPKType && Set == field.Set &&  MAG == field.MAG; 
            }
            else
                return Name == field.Name &&
               JPKType == field.JPKType && Set == field.Set &&  Operation == field.Operation; 
        }
        /// <summary>
        /// E.g. two mappings with different names that both have Value "K_10" and the same type and
        /// operation are duplicates. Blank values never count, and Set and MAG are ignored.
        /// </summary>
        public bool IsDuplicateOf(FieldDef field)
        {
            // same Value, different Name
            return Value == field.Value &&
                   !string.IsNullOrWhiteSpace(Value) &&
                   Name != field.Name &&
                   JPKType == field.JPKType &&
                   Operation == field.Operation;
        }
        public static FieldDef FromXElement(XElement element)  //same for magazine
        {
            FieldDef fd = new FieldDef();
            // If an attribute is missing, Attribute returns null and .Value throws
            // NullReferenceException. An unknown enum name makes Enum.Parse throw
            // ArgumentException. DefaultValue and Suggestions stay unset.
            fd.Name = element.Attribute("name").Value;
            fd.Value = element.Attribute("value").Value;
            fd.JPKType = (JPKType)Enum.Parse(typeof(JPKType), element.Attribute("jpk").Value);
            fd.Set = (FieldSet)Enum.Parse(typeof(FieldSet), element.Attribute("set").Value);
            fd.Operation = (Operation)Enum.Parse(typeof(Operation), element.Attribute("op").Value);
            fd.MAG = (MAG)Enum.Parse(typeof(MAG), element.Attribute("mg").Value);
            return fd;

        }

        /// <summary>
        /// Enums are written by name, which Enum.Parse reads back. A null Name or Value makes
        /// XAttribute throw ArgumentNullException. DefaultValue and Suggestions are not written.
        /// </summary>
        public XElement ToXElement() => new XElement("field",
            new XAttribute("name", Name),
            new XAttribute("value", Value),
            new XAttribute("jpk", JPKType),
            new XAttribute("set", Set),
            new XAttribute("op", Operation),
            new XAttribute("mg", MAG));
    }
}
