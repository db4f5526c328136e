/*
 * Two shapes that pair the same invoice query filters with encryption settings: ExportInvoiceQuery
 * carries EncryptionData, and InvoiceExportRequest carries EncryptionInfo.
 */
namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public class ExportInvoiceQuery
    {
        public Cryptography.EncryptionData EncryptionData { get; set; }
        public InvoiceQueryFilters Filters { get; set; }
    }

    public class InvoiceExportRequest
    {
        public Cryptography.EncryptionInfo Encryption { get; set; }
        public InvoiceQueryFilters Filters { get; set; }
    }
}
