/*
 * Pairs a TKodFormularza Value with kodSystemowy and wersjaSchemy strings.
 */
using SchemaFa2;

namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public interface IKodFormularza
    {
        string kodSystemowy { get; set; }
        TKodFormularza Value { get; set; }
        string wersjaSchemy { get; set; }
    }
}
