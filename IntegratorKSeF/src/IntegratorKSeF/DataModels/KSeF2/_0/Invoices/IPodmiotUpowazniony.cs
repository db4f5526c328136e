/*
 * Party with addresses, identification, contact data and NrEORI, plus a RolaPU enum with no
 * Specified flag, so it always holds a value.
 */
using SchemaFa2;

namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public interface IPodmiotUpowazniony
    {
        IAdres Adres { get; set; }
        IAdresKoresp AdresKoresp { get; set; }
        IDaneIdentyfikacyjne DaneIdentyfikacyjne { get; set; }
        IDaneKontaktowe DaneKontaktowe { get; set; }
        string NrEORI { get; set; }
        TRolaPodmiotuUpowaznionego RolaPU { get; set; }
    }
}
