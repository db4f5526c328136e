/*
 * Pairs a SchemaType string with untyped Content that callers must cast.
 */
namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public interface IInvoice
    {
        string SchemaType { get; set; }
        object Content { get; set; }
    }
}
