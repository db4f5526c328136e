/*
 * Seven codes from PZ to MMR; PZ is the zero default value.
 */
namespace ImportJPK.DataModels.Dokumenty_JPK.Dokumenty
{
    public enum MAG
    {
        PZ,
        WZ,
        PW,
        RW,
        MM,
        MMP,
        MMR
    }
}
