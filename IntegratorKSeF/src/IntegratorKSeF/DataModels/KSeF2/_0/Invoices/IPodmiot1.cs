/*
 * Party with Adres, AdresKoresp, identification and contact data, and NrEORI. PrefiksPodatnika and
 * StatusInfoPodatnika are enums that cannot be null, so each has a Specified flag to mark it as
 * set.
 */
using SchemaFa2;

namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public interface IPodmiot1
    {
        IAdres Adres { get; set; }
        IAdresKoresp AdresKoresp { get; set; }
        IDaneIdentyfikacyjne DaneIdentyfikacyjne { get; set; }
        IDaneKontaktowe DaneKontaktowe { get; set; }
        string NrEORI { get; set; }
        TKodyKrajowUE PrefiksPodatnika { get; set; }
        bool PrefiksPodatnikaSpecified { get; set; }
        TStatusInfoPodatnika StatusInfoPodatnika { get; set; }
        bool StatusInfoPodatnikaSpecified { get; set; }
    }
}
