/*
 * Sell or Buy, each tagged with a Polish Description label; Sell is default.
 */
using System.ComponentModel;

namespace ImportJPK.DataModels.XMLDataModels.AccSchemas
{
    public enum Operation
    {
        [Description("Sprzedaż")]
        Sell,
        [Description("Zakup")]
        Buy,
    }
}
