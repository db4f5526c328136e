namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    /// <summary>
    /// Filters of the invoice export: which party of the invoice and which date range.
    /// </summary>
    public class InvoiceQueryFilters
    {
        public SubjectType SubjectType { get; set; }
        public DateRange DateRange { get; set; }
    }
}
