/*
 * Two export modes, Pozycji and Naglowka; Pozycji is the zero default value.
 */
namespace ImportJPK.DataModels.XMLDataModels
{
    public enum ExportWg
    {
        Pozycji,
        Naglowka
    }
}
