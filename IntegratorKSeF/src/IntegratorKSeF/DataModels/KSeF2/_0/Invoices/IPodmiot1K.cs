/*
 * Reduced party: Adres, DaneIdentyfikacyjne and PrefiksPodatnika, whose Specified flag separates
 * an unset enum from its default.
 */
using SchemaFa2;

namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public interface IPodmiot1K
    {
        IAdres Adres { get; set; }
        IDaneIdentyfikacyjne DaneIdentyfikacyjne { get; set; }
        TKodyKrajowUE PrefiksPodatnika { get; set; }
        bool PrefiksPodatnikaSpecified { get; set; }
    }
}
