/*
 * Table choices A, B and C; A is the zero default value.
 */
namespace ImportJPK.DataModels.XMLDataModels
{
    public enum NBPTable
    {
        A,
        B,
        C
    }
}
