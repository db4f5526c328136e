/*
 * Numeric code and text description pair used by the invoice models.
 */
namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public class Status
    {
        public int code { get; set; }
        public string description { get; set; }
    }
}
