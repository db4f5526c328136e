/*
 * Settlement block: a decimal Item tagged by an ItemChoiceType in ItemElementName, Obciazenia and
 * Odliczenia parts, and SumaObciazen and SumaOdliczen totals, each guarded by a Specified flag.
 */
using SchemaFa2;

namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public interface IRozliczenie
    {
        decimal Item { get; set; }
        ItemChoiceType ItemElementName { get; set; }
        IObciazenia Obciazenia { get; set; }
        IOdliczenia Odliczenia { get; set; }
        decimal SumaObciazen { get; set; }
        bool SumaObciazenSpecified { get; set; }
        decimal SumaOdliczen { get; set; }
        bool SumaOdliczenSpecified { get; set; }
    }
}
