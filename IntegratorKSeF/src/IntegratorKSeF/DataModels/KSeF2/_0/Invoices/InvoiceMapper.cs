/*
 * Declares an internal InvoiceMapper class that has only a parameterless constructor and holds no
 * state.
 */
using ImportJPK.DataModels.Dokumenty_JPK;
using ImportJPK.DataModels.Dokumenty_JPK.Faktury;
using ImportJPK.DataModels.XMLDataModels.AccSchemas;
using SchemaFa3;

namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    internal class InvoiceMapper
    {
        public InvoiceMapper()
        {
        }
    }
}
