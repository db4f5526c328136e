/*
 * Declares an empty interface, so implementing it adds no members.
 */
namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public interface ISyncRoot
    {
    }
}
