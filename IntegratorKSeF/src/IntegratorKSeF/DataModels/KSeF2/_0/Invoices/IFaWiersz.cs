/*
 * Declares seven settable properties named like System.Array's members (Length, LongLength, Rank,
 * SyncRoot and flags), with no element access.
 */
using SchemaFa2;

namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public interface IFaWiersz
    {
        bool IsFixedSize { get; set; }
        bool IsReadOnly { get; set; }
        bool IsSynchronized { get; set; }
        int Length { get; set; }
        long LongLength { get; set; }
        int Rank { get; set; }
        ISyncRoot SyncRoot { get; set; }
    }
}
