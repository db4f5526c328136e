/*
 * Two choices, ERP and F50; ERP is the zero default value.
 */
namespace ImportJPK.DataModels.XMLDataModels
{
    public enum ITG
    {
        ERP,
        F50
    }
}
