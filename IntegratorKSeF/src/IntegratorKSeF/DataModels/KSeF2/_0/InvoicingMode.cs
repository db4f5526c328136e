/*
 * Online or Offline; Online is the zero default value.
 */
namespace IntegratorKSeF.DataModels.KSeF2._0
{
    public enum InvoicingMode
    {
        Online,

        Offline
    }
}
