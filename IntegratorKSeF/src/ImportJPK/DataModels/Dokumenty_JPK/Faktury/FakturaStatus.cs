/*
 * Four export states; Success is zero, so an unset status reads as Success.
 */
namespace ImportJPK.DataModels.Dokumenty_JPK.Faktury
{
    public enum FakturaStatus
    {
        Success,
        Failed,
        NotExported,
        Duplicate
    }
}
