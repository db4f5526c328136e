/*
 * Issue, Invoicing or PermanentStorage; Issue is the zero default.
 */
namespace IntegratorKSeF.DataModels.KSeF2._0
{
    public enum DateType
    {
        Issue,

        Invoicing,

        PermanentStorage
    }
}
