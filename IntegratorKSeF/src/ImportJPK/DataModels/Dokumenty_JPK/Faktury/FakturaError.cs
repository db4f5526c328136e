/*
 * Five check outcomes; None is zero, so an unset value reads as None.
 */
namespace ImportJPK.DataModels.Dokumenty_JPK.Faktury
{
    public enum FakturaError
    {
        None,
        LTpermissible,
        GTpermissible,
        InvalidRate,
        ImpermissibleZero
    }
}
