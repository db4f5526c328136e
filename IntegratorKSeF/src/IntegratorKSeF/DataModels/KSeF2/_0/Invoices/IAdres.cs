/*
 * Two address lines, a GLN, and a SchemaFa2 TKodKraju; same shape as IAdresKoresp.
 */
using SchemaFa2;

namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public interface IAdres
    {
        string AdresL1 { get; set; }

        string AdresL2 { get; set; }

        string GLN { get; set; }

        TKodKraju KodKraju { get; set; }
    }
}
