using SchemaFa2;

namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    /// <summary>
    /// Party with addresses, identification and contact data, and three strings, IDNabywcy, NrEORI
    /// and NrKlienta, none with a Specified flag.
    /// </summary>
    public interface IPodmiot2
    {
        IAdres Adres { get; set; }
        IAdresKoresp AdresKoresp { get; set; }
        IDaneIdentyfikacyjne DaneIdentyfikacyjne { get; set; }
        IDaneKontaktowe DaneKontaktowe { get; set; }
        string IDNabywcy { get; set; }
        string NrEORI { get; set; }
        string NrKlienta { get; set; }
    }
}
