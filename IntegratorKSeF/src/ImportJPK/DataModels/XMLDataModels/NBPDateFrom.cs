/*
 * Three date choices, DataWyst, DataSprz and terminPlat; DataWyst is the zero default.
 */
namespace ImportJPK.DataModels.XMLDataModels
{
    public enum NBPDateFrom
    {
        DataWyst,
        DataSprz,
        terminPlat
    }
}
