/*
 * Three server choices with Polish Description labels; Produkcja is the zero default.
 */
using System.ComponentModel;

namespace ImportJPK.DataModels
{
    public enum SerwerKsefType
    {
        [Description("Produkcja")]
        Produkcja,
        [Description("Demo")]
        Demo,
        [Description("Test")]
        Test
    }
}
