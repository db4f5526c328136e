/*
 * Declares settable Length, LongLength, Rank and SyncRoot properties plus IsFixedSize, IsReadOnly
 * and IsSynchronized flags, without element access.
 */
using SchemaFa2;

namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public interface IItems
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
