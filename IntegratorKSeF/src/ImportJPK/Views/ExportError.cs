/*
 * Seven export outcomes with None first; a separate type from ImportJPK.Tools.ExportError.
 */
namespace ImportJPK.Views
{
    public enum ExportError
    {
        None,
        NoSellDefTypes,
        NoBuyDefTypes,
        NoMagDefTypes,
        NoSellRejestr,
        NoBuyRejestr,
        NoMagRejestr
    }
}
