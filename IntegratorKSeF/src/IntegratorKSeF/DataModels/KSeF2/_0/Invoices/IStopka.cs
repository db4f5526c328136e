/*
 * Footer pairing an IInformacje member with an IRejestry member.
 */
namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public interface IStopka
    {
        IInformacje Informacje { get; set; }
        IRejestry Rejestry { get; set; }
    }
}
