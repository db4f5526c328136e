/*
 * MapToBaseInvoice takes no arguments and returns nothing, so all its work is side effects.
 */
namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public interface IInvoiceMapper
    {
        void MapToBaseInvoice();
    }
}
