/*
 * Same settable Array-like members as IDaneFaKorygowanej, IsFixedSize through SyncRoot; every
 * implementer must supply both accessors.
 */
namespace IntegratorKSeF.DataModels.KSeF2._0.Invoices
{
    public interface IDaneKontaktowe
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
