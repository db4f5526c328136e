/*
 * Same members as IAdres, kept as a separate interface type.
 */
using SchemaFa2;

namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public interface IAdresKoresp
    {
        string AdresL1 { get; set; }

        string AdresL2 { get; set; }

        string GLN { get; set; }

        TKodKraju KodKraju { get; set; }
    }
}
