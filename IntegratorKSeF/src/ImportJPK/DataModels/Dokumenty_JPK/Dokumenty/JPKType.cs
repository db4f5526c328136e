/*
 * Three kinds, FA, V7 and MAG; FA is the zero default value.
 */
namespace ImportJPK.DataModels.Dokumenty_JPK.Dokumenty
{
    public enum JPKType
    {
        FA,
        V7,
        MAG
    }
}
