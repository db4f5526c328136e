/*
 * Ten document codes; unlike MAG it has no MM, but it splits FA and V7 into S and Z forms.
 */
namespace ImportJPK.DataModels.XMLDataModels
{
    public enum FType
    {
        FAS,
        FAZ,
        V7S,
        V7Z,
        PZ,
        PW,
        WZ,
        RW,
        MMP,
        MMR
    }
}
