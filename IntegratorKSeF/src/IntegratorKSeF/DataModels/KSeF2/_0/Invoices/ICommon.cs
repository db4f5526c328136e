/*
 * Bundles the Fa, Naglowek, Podmiot1 to Podmiot3, PodmiotUpowazniony and Stopka parts of one
 * invoice model as settable interface-typed properties.
 */
namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public interface ICommon
    {
        IFa Fa { get; set; }

        INaglowek Naglowek { get; set; }

        IPodmiot1 Podmiot1 { get; set; }

        IPodmiot2 Podmiot2 { get; set; }

        IPodmiot3 Podmiot3 { get; set; }

        IPodmiotUpowazniony PodmiotUpowazniony { get; set; }

        IStopka Stopka { get; set; }
    }
}
