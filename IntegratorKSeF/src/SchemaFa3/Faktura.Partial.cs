using System.Xml.Serialization;

namespace SchemaFa3
{
    /// <summary>
    /// Dane faktury spoza schematu: ustawiane przy wczytywaniu pliku z KSeF.
    /// </summary>
    public partial class Faktura
    {
        [XmlIgnore]
        public IntegratorKSeF.DataModels.KSeF2._0.SchemaType SchemaType { get; set; }

        [XmlIgnore]
        public string KSeFNr { get; set; }

        [XmlIgnore]
        public string Xml { get; set; }

        [XmlIgnore]
        public ImportJPK.DataModels.XMLDataModels.AccSchemas.Operation Operation { get; set; }
    }
}
